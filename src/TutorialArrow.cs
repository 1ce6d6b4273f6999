using UnityEngine;
using UnityEngine.UI;

public class TutorialArrow : MonoBehaviour
{
    private Slider tutorialSlider;
    // Start is called before the first frame update
    void Start()
    {
        tutorialSlider = GetComponent<Slider>();
    }


    /// <summary>
    /// The rotation is absolute world z and replaces any turn inherited from the parent.
    /// </summary>
    public void SetSlider(float v, float rotation)
    {
        tutorialSlider.value = v;
        transform.eulerAngles = new Vector3(0, 0, rotation);
    }
}
