/*
 * Sets the Launcher's player light level and radius whenever anything enters this trigger, with no
 * layer or tag check.
 */
using UnityEngine;

public class PlayerLightSetter : MonoBehaviour
{
    [SerializeField]
    private float playerLight = 1;
    [SerializeField]
    private Vector2 radius = new Vector2(0f, 20f);
    Launcher player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Launcher>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        player.SetPlayerLight(playerLight, radius);
    }
}
