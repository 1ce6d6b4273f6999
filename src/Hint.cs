using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the control image for the scheme in use: 0 keyboard, 1 gamepad.
/// </summary>
public class Hint : MonoBehaviour
{
    [SerializeField] private Sprite[] hintImages = new Sprite[2];

    public void SetHintImages(int hintType)
    {
        GetComponent<Image>().sprite = hintImages[hintType];
    }
}
