using UnityEngine;

public class enabledOnPlay : MonoBehaviour
{
    [SerializeField] private SpriteRenderer enableObject; 
    // Start is called before the first frame update
    void Start()
    {
        // Turns the renderer on at play, so it can be kept disabled in the scene.
        enableObject.enabled = true;
    }

}
