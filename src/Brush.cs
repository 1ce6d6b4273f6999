using UnityEngine;

public class Brush : MonoBehaviour
{
    private Animation anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player")
        {
            // The player tag is lowercase "player", and the tag check must match it exactly.
            anim.Play("Sway");
        }
    }
}
