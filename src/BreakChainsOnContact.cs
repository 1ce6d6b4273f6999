/*
 * Any collider entering the trigger destroys the chain objects in array order, with half a second
 * before each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakChainsOnContact : MonoBehaviour
{
    [SerializeField] private GameObject[] chains = new GameObject[2];

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Nothing filters the collider, and each entry starts another pass.
        StartCoroutine(BreakChains());
    }

    private IEnumerator BreakChains()
    {
        foreach(GameObject g in chains)
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(g);
        }
    }
}
