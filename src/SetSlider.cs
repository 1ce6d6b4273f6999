using UnityEngine;
using UnityEngine.UI;

public class SetSlider : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("setting slider to " + PlayerPrefs.GetFloat("Volume"));
        GetComponent<Slider>().value = PlayerPrefs.GetFloat("Volume");
    }
}
