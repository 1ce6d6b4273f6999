/*
 * Mirrors a UI Toggle to the "Inverse" PlayerPrefs key as 1 or 0. Start loads the saved value into
 * the toggle, and setInverse writes the toggle's state back.
 */
using UnityEngine.UI;
using UnityEngine;

public class InverseToggle : MonoBehaviour
{
    private Toggle inverseToggle;

    void Start()
    {
        inverseToggle = GetComponent<Toggle>();

        // GetInt returns 0 for a missing key, so the toggle starts off on first run.
        if (PlayerPrefs.GetInt("Inverse") == 1)
        {
            inverseToggle.isOn = true;
        }
        else
        {
            inverseToggle.isOn = false;
        }
    }

    public void setInverse()
    {
        if (inverseToggle.isOn)
        {
            PlayerPrefs.SetInt("Inverse", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Inverse", 0);
        }
    }
}
