/*
 * On Awake, sets this object's Slider to the "volume" stored in PlayerPrefs, which reads 0 if it
 * was never saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSlider : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("setting slider to " + PlayerPrefs.GetFloat("volume"));
        GetComponent<Slider>().value = PlayerPrefs.GetFloat("volume");
    }
}
