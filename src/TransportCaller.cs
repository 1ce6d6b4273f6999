/*
 * Calls the linked Transporter to callPosition whenever a collider on physics layer 8 enters this
 * trigger. Transporter itself ignores a call to its current target.
 */
using UnityEngine;

public class TransportCaller : MonoBehaviour
{
    [SerializeField]private Transporter transporter;
    [Tooltip("-1 t go to whichever one it's not at")]
    [SerializeField]private int callPosition;
    private Collider2D trigger;
    // Start is called before the first frame update
    void Start()
    {
        trigger = GetComponent<Collider2D>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8)
        {
            // A callPosition of -1 is resolved inside Transporter to the first position that is
            // not its current target.
            transporter.CallTransport(callPosition);
        }
    }
}
