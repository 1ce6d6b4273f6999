/*
 * Fades this sprite in as the Launcher nears its collider. The alpha rises linearly from 0 at
 * distance units away to 1 at contact.
 */
using UnityEngine;

public class ProximityShow : MonoBehaviour
{
    [SerializeField]
    private float distance;
    private SpriteRenderer renderer;
    private Launcher launcher;
    private Collider2D collider;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        launcher = FindObjectOfType<Launcher>();
        collider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        var d = Vector2.Distance(launcher.transform.position, collider.ClosestPoint(launcher.transform.position));
        // For example, a distance of 4 and a d of 1 give an alpha of 0.75.
        renderer.color = new Color(1, 1, 1, (-d + distance) / distance);
    }
}
