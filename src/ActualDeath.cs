/*
 * When F12 is pressed, this gathers every GameObject in the scene, switches off following on the
 * scene's FollowPlayer and gives it a fixed target. It then makes every non-dynamic 2D rigidbody
 * dynamic, with a tiny mass, on the Default layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActualDeath : MonoBehaviour
{
    GameObject[] litteralyEverything;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            litteralyEverything = FindObjectsOfType<GameObject>();
            FindObjectOfType<FollowPlayer>().SetFollow(false);
            FindObjectOfType<FollowPlayer>().SetTarget(new Vector3(-20, 20, -70), false, false);
            foreach(GameObject g in litteralyEverything)
            {
                Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
                // Bodies that are already dynamic keep their mass and layer; only kinematic or
                // static ones are changed.
                if (rb && rb.bodyType != RigidbodyType2D.Dynamic)
                {
                    rb.bodyType = RigidbodyType2D.Dynamic;
                    rb.mass = 0.01f;
                    rb.gameObject.layer = 0;
                }
            }
        }
    }
}
