/*
 * Sets an audio source's volume each frame from the Launcher's height, using the scene's Launcher
 * when none is assigned.
 */
using UnityEngine;

public class IncreaseVolumeWithHeight : MonoBehaviour
{
    [SerializeField] Launcher player;
    [SerializeField] AudioSource audioSource;
    [SerializeField] float minHeight;
    [SerializeField] float maxHeight;
    
    void Start()
    {
        if (!player)
        {
            player = FindObjectOfType<Launcher>();
        }
    }

    void Update()
    {
        // Subtracts minHeight but divides by maxHeight alone. For example, min 10, max 50 and y 35
        // give 0.5, and AudioSource keeps volume within 0 to 1.
        audioSource.volume = (player.transform.position.y - minHeight) / maxHeight;
    }
}
