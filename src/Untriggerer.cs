using UnityEngine;

public class Untriggerer : MonoBehaviour
{
    private DialogueTeller teller;
    // Start is called before the first frame update
    void Start()
    {
        // The DialogueTeller must be on this object or a parent. A layer 8 entry calls Untrigger.
        teller = GetComponentInParent<DialogueTeller>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8)
        {
            teller.Untrigger();
        }
    }
}
