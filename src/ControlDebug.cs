/*
 * Each frame copies the Launcher's raw input flags onto five indicator images. An active input
 * shows at 0.75 alpha and an idle one at 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlDebug : MonoBehaviour
{
    [SerializeField] private Image z, x, c, left, right;
    Color offColor = new Color(1, 1, 1, 0.25f);
    Color onColor = new Color(1, 1, 1, 0.75f);

    private Launcher player;

    private void Awake()
    {
        // The Launcher is found once, so it must already exist in the scene when Awake runs.
        player = FindObjectOfType<Launcher>();
    }

    private void Update()
    {
        if (player.rawJump)
        {
            z.color = onColor;
        }
        else
        {
            z.color = offColor;
        }

        if (player.rawGrab)
        {
            x.color = onColor;
        }
        else
        {
            x.color = offColor;
        }

        if (player.rawUngrab)
        {
            c.color = onColor;
        }
        else
        {
            c.color = offColor;
        }

        // The sign of the movement value picks the arrow: positive lights right, negative lights
        // left, and zero dims both.
        if(player.rawInputMovement > 0)
        {
            right.color = onColor;
        }
        else
        {
            right.color = offColor;
        }

        if(player.rawInputMovement < 0)
        {
            left.color = onColor;
        }
        else
        {
            left.color = offColor;
        }
    }
}
