using UnityEngine;

/// <summary>
/// Main camera: follows the player at an offset, with x or y held, or holds a fixed view.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    private bool follow = true;
    /// <summary>
    /// The offset from the player while following, else the fixed camera position.
    /// </summary>
    private Vector3 target = new Vector3(0, 0, -10);
    private bool lockX;
    private bool lockY;
    private Launcher player;

    void Start()
    {
        player = FindObjectOfType<Launcher>();
    }

    // After the scripts' Update, so the camera sees where the player ended the frame.
    void LateUpdate()
    {
        if (follow)
        {
            Vector3 goal = player.transform.position + target;
            if (lockX)
            {
                goal.x = target.x;
            }
            if (lockY)
            {
                goal.y = target.y;
            }
            transform.position = goal;
        }
        else
        {
            transform.position = target;
        }
    }

    public void SetFollow(bool f)
    {
        follow = f;
    }

    public void SetTarget(Vector3 pos, bool lockX, bool lockY)
    {
        target = pos;
        this.lockX = lockX;
        this.lockY = lockY;
    }
}
