using UnityEngine;
using TMPro;

/// <summary>
/// Shows both dropdown indices. When dropdownWithPlaceholder is -1, only its placeholder is
/// showing, so an error is shown instead.
/// </summary>
public class DropdownSample : MonoBehaviour
{

    [SerializeField] 
    private TextMeshProUGUI text;

    [SerializeField] // Windowed Mode
    private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] // Resolution
    private TMP_Dropdown dropdownWithPlaceholder;

    // Respond to UI Button Event
    public void OnButtonClick()
    {
        // Check if user has made a selection other than the placeholder
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString() : "Error: Please make a selection";
    }

}
