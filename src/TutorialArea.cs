using UnityEngine;
using UnityEngine.UI;

public class TutorialArea : MonoBehaviour
{
    Slider slider;
    // Start is called before the first frame update
    void Start()
    {
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the slider fill and turns this object to rotation degrees about z.
    /// </summary>
    public void SetSlider(float v, float rotation)
    {
        slider.value = v;
        transform.eulerAngles = new Vector3(0, 0, rotation);
    }
}
