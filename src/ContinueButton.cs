using UnityEngine;

/// <summary>
/// Continue is clickable only when a save file exists.
/// </summary>
public class ContinueButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SaveSystem.fileExists())
        {
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }
}
