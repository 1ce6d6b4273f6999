/*
 * Toggles a pause menu and a debug panel. Opening either one refreshes the jump and fall counts
 * from GameStatus. Opening the menu also reloads the volume and text speed sliders from saved
 * values. Closing the menu sets Time.timeScale back to 1, and this class never sets it to any
 * other value.
 */
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [SerializeField]private GameObject menu;
    [SerializeField]private GameObject debug;
    [SerializeField]private TextMeshProUGUI jumpsText;
    [SerializeField] private TextMeshProUGUI fallsText;
    private GameStatus gameStatus;
    private SetVolume volumeSlider;
    private TextSpeedSlider textSlider;

    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        volumeSlider = FindObjectOfType<SetVolume>();
        textSlider = FindObjectOfType<TextSpeedSlider>();
        menu.SetActive(false);
        debug.SetActive(false);
    }

    public void Pause()
    {
        ToggleUI(menu);
    }

    /// <summary>
    /// Inside this class the name Debug refers to this method, so logging here would need
    /// UnityEngine.Debug written out in full.
    /// </summary>
    public void Debug()
    {
        ToggleUI(debug);
    }

    void ToggleUI(GameObject ui)
    {
        if (ui.gameObject.activeSelf)
        {
            ui.gameObject.SetActive(false);
            if(ui == menu)
            {
                Time.timeScale = 1;
            }
        }
        else
        {
            // The counts are refreshed before the panel is activated, so they are current when it
            // appears.
            UpdateStatsText();
            ui.gameObject.SetActive(true);
            if(ui == menu)
            {
                // Set volume slider value and text slider value
                volumeSlider.SetSlider();
                textSlider.SetSlider();
            }
        }
    }

    void UpdateStatsText()
    {
        jumpsText.text = gameStatus.jumps.ToString() + " Jumps";
        fallsText.text = gameStatus.falls.ToString() + " Falls";
    }
}
