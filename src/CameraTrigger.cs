/*
 * When a collider on layer 8 enters, this calls the main camera's FollowPlayer with the follow
 * setting, then passes camPos and the axis lock flags as the target.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    [Header("Parameters")]
    [SerializeField] private Vector3 camPos;
    [SerializeField] private bool follow;

    [Header("Locks")]
    [SerializeField] private bool lockX = false;
    [SerializeField] private bool lockY = false;

    private FollowPlayer followPlayer;
    private void Start()
    {
        // Requires Camera.main, the camera tagged MainCamera, to carry a FollowPlayer.
        followPlayer = Camera.main.GetComponent<FollowPlayer>();
    }

    /// <summary>
    /// Lets other code read the configured camera position.
    /// </summary>
    public Vector3 GetCamPos() { return camPos; }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8) //Player
        {
            if (follow)
            {
                followPlayer.SetFollow(true);
            }
            else
            {
                followPlayer.SetFollow(false);
            }
            followPlayer.SetTarget(camPos, lockX, lockY);
        }
    }
}
