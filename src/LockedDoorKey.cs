/*
 * Unlocks the linked LockerDoor while something is in this trigger, and locks it again two seconds
 * after something leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockedDoorKey : MonoBehaviour
{
    [SerializeField]
    private LockerDoor door;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Cancels a pending Lock, so re-entering within the two seconds keeps the door unlocked.
        StopAllCoroutines();
        door.setLock(false);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        StartCoroutine(Lock());
    }

    IEnumerator Lock()
    {
        yield return new WaitForSeconds(2f);
        door.setLock(true);
    }
}
