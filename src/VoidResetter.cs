/*
 * Any collider entering this trigger resets the linked TeleportOnTrigger's repeat count to zero.
 */
using UnityEngine;

public class VoidResetter : MonoBehaviour
{
    [SerializeField] TeleportOnTrigger tele;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        tele.ResetVoid();
    }

}
