/*
 * Keeps the volume slider, PlayerPrefs and GameStatus's mixer level in step. Start loads the
 * stored volume into the slider. SetLevel saves the slider's current value and passes it on to
 * GameStatus.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SetVolume : MonoBehaviour
{
    [SerializeField]
    public AudioMixer mixer;

    private Slider volumeSlider;
    private GameStatus gameStatus;


    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        Debug.Log("Initializing slider");
        volumeSlider = GetComponent<Slider>();
        volumeSlider.value = PlayerPrefs.GetFloat("volume");
    }

    public void SetLevel(float sliderValue)
    {
        float volume = volumeSlider.value;
        // Writing the value here lets Start, and SetSlider, restore it the next time the slider
        // appears.
        PlayerPrefs.SetFloat("volume", volume);
        // Looks up GameStatus again on every call, so the value reaches whichever instance
        // currently exists.
        gameStatus = FindObjectOfType<GameStatus>();
        gameStatus.SetMixerLevel(volume);
    }

    public void SetSlider()
    {
        volumeSlider = GetComponent<Slider>();
        volumeSlider.value = PlayerPrefs.GetFloat("volume");
    }
}
