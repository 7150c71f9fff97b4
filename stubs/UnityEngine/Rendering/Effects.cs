// Part of the plain stand-in for Unity (rendering): Light, ParticleSystem, Gizmos, DecalProjector, PlayableDirector.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        private float lightIntensity = 1f;
        public float intensity { get => lightIntensity; set => lightIntensity = value < 0f ? 0f : value; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Both draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class DecalProjector : Behaviour
    {
        public float fadeFactor { get; set; } = 1f;
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}
