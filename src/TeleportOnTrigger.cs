/*
 * When any collider enters this trigger, moves the player found at Start to teleportPos.y. It
 * shifts the main camera by the same amount so their vertical offset is kept. This happens at most
 * repeatTimes times until ResetVoid clears the count.
 */
using UnityEngine;

public class TeleportOnTrigger : MonoBehaviour
{
    [SerializeField] private Vector3 teleportPos;
    [SerializeField] private int repeats;
    [SerializeField] private int repeatTimes = 20;
    Launcher player;
    Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Launcher>(); 
        cam = Camera.main;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Teleport triggered");
        if (repeats < repeatTimes)
        {
            // camDist is measured before the player moves. With the camera at y 12, the player at
            // 10 and teleportPos.y 50, the player ends at 50 and the camera at 52.
            float camDist = cam.transform.position.y - player.transform.position.y;
            player.transform.position = new Vector3(player.transform.position.x, teleportPos.y, player.transform.position.z);
            cam.transform.position = new Vector3(cam.transform.position.x, teleportPos.y + camDist, cam.transform.position.z);
            repeats++;
        }
    }

    public void ResetVoid()
    {
        repeats = 0;
    }
}
