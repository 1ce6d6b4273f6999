/*
 * Destroys whatever enters its trigger or collides with it, logging each object first.
 */
using UnityEngine;

public class ParticleShredder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Destroying " + collision);
        // Destroys the other object's whole GameObject, not just its collider, so everything
        // attached to it goes too.
        Destroy(collision.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Destroying " + collision);
        Destroy(collision.gameObject);
    }
}
