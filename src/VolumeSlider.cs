/*
 * Sets its slider from the PlayerPrefs float named by volumeType and, 0.1 seconds after Start,
 * passes that value to AudioManager under the same key.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private string volumeType;

    private void Start()
    {
        // Replaces the serialized slider with the Slider on this object.
        slider = GetComponent<Slider>();
        slider.value = PlayerPrefs.GetFloat(volumeType);
        Invoke("ChangeVolume", .1f);
    }

    public void ChangeVolume()
    {
        AudioManager.Instance.SetVolume(volumeType, slider.value);
    }
}
