/*
 * Plays the "ShermyScurryUp" animation the first time Scurry is called; any later call does
 * nothing.
 */
using UnityEngine;

public class Sherman : MonoBehaviour
{
    private Animator anim;
    private bool scurried = false;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Scurry()
    {
        if (!scurried)
        {
            anim.Play("ShermyScurryUp");
            scurried = true;
        }
    }
}
