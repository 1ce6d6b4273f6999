/*
 * Keeps a UI slider and the saved "textSpeed" preference in step. Start and SetSlider load the
 * stored value into the slider, and SetDialogueSpeed writes the slider value back to PlayerPrefs
 * and passes it to GameStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSpeedSlider : MonoBehaviour
{
    Slider speedSlider;
    GameStatus gameStatus;

    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        Debug.Log("Initializing text slider");
        speedSlider = GetComponent<Slider>();
        // GetFloat returns 0 when the key has never been saved.
        speedSlider.value = PlayerPrefs.GetFloat("textSpeed");
    }

    public void SetDialogueSpeed()
    {
        float textSpeed = speedSlider.value;
        PlayerPrefs.SetFloat("textSpeed", textSpeed);
        gameStatus = FindObjectOfType<GameStatus>();
        gameStatus.SetTextSpeed(textSpeed);
    }

    public void SetSlider()
    {
        // The Slider is fetched again here, so this call does not depend on Start having run.
        speedSlider = GetComponent<Slider>();
        speedSlider.value = PlayerPrefs.GetFloat("textSpeed");
    }
}
