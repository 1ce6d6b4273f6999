using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Time pause tied to the component's enabled state.
/// </summary>
public class ControlMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while the component is enabled, so this always sets timeScale to 0.
        // Disabling the component resumes the game in OnDisable.
        if (enabled)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
}
