/*
 * Drives a menu from Input System callbacks. Vertical input moves selectedButton one step, but
 * only onto an interactable neighbour. ActivateButton clamps the index and places selectImage
 * leftAmount to the left of the chosen button. A select input invokes the chosen button's onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class ButtonSelector : MonoBehaviour
{
    [SerializeField] private Button[] buttons;
    public int selectedButton;
    private int numOfButtons;
    [SerializeField] private float leftAmount = 100;
    [SerializeField] private Image selectImage;
    private bool inputDown;

    // Start is called before the first frame update
    void Start()
    {
        numOfButtons = buttons.Length;
        // Selection starts at index 1, and the marker image is not moved until the first change.
        selectedButton = 1;
    }

    public void OnControl(InputAction.CallbackContext value)
    {
        // Only the started phase is handled, so holding a direction moves the selection once.
        if(value.started)
        {
            Vector2 controlValue = value.ReadValue<Vector2>();
            Debug.Log(controlValue.y);
            // Positive y calls ChangeButton(true), which raises the index.
            if (controlValue.y > 0)
            {
                ChangeButton(true);
                return;
            }
            else if(controlValue.y < 0)
            {
                ChangeButton(false);
                return;
            }
        }
    }

    public void OnSelect(InputAction.CallbackContext value)
    {
        Debug.Log("Select");
        if (value.started)
        {
            buttons[selectedButton].onClick.Invoke();
        }
    }

    private void ActivateButton()
    {
        // Clamps an index past the end to the last button.
        if(selectedButton > numOfButtons - 1)
        {
            selectedButton = numOfButtons - 1;
            Debug.Log("Button outside array, setting it to " + selectedButton);
        }

        // For example, a button at x 500 with leftAmount 100 puts the image at x 400 at the same
        // height. The Vector2 gives z 0.
        selectImage.transform.position = new Vector2(buttons[selectedButton].transform.position.x - leftAmount, buttons[selectedButton].transform.position.y);
    }

    private void ChangeButton(bool up)
    {
        if (up) //Button up
        {
            // Only the adjacent button is checked, so a non-interactable neighbour stops the
            // selection there.
            if (selectedButton < numOfButtons - 1 && buttons[selectedButton + 1].interactable)
            {
                selectedButton += 1;
                if (!inputDown)
                {
                    inputDown = true;
                }
            }
        }
        else if (!up) //Button down
        {
            if (selectedButton > 0 && buttons[selectedButton - 1].interactable)
            {
                selectedButton -= 1;
            }
        }

        ActivateButton();
    }
}
