// Plain stand-in for the Cinemachine package (Cinemachine.CinemachineStateDrivenCamera).
namespace Cinemachine
{
    public class CinemachineStateDrivenCamera : UnityEngine.MonoBehaviour
    {
        public bool IsBlending { get; set; }
    }
}
