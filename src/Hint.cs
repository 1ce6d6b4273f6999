using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the control image for the scheme in use: 0 keyboard, 1 gamepad.
/// </summary>
public class Hint : MonoBehaviour
{
    [SerializeField] private Sprite[] hintImages = new Sprite[2];

    // A hint shown later, after the scheme changed, reads the scheme from the level's player. A
    // scene with no Launcher (the story) sets its hints itself.
    void OnEnable()
    {
        Launcher launcher = FindObjectOfType<Launcher>();
        if (launcher)
        {
            SetHintImages(launcher.GetHintType());
        }
    }

    public void SetHintImages(int hintType)
    {
        GetComponent<Image>().sprite = hintImages[hintType];
    }
}
