/*
 * Moves an eyes object around a centre point, given in this object's local space, so it looks
 * toward the player. Each frame it measures the distance from the eyes to the player. Within
 * distanceThreshold the eyes aim at an offset of eyeRadius scaled by distance over threshold, in
 * the player's direction. Beyond it they aim at the full radius along the last computed angle.
 */
using UnityEngine;

public class TrackPlayer : MonoBehaviour
{
    [SerializeField] private GameObject eyes;
    [SerializeField] private Vector3 eyeCenterPos;
    [SerializeField] private float eyeRadius;
    [SerializeField] private float distanceThreshold = 10;
    [SerializeField] private GameObject player;
    private float angleToPlayer;
    private float distanceToPlayer;
    private Vector3 eyeTargetPos;

    // Start is called before the first frame update
    void Start()
    {
        // The eyes start at eyeCenterPos converted from this transform's local space into world
        // space.
        eyes.transform.position = transform.TransformPoint(eyeCenterPos);
        if (!player)
        {
            player = FindObjectOfType<Launcher>().gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        distanceToPlayer = Vector2.Distance(eyes.transform.position, player.transform.position);

        if (distanceToPlayer < distanceThreshold)
        {
            // Atan2 gives the angle in radians from the eyes to the player, and Cos and Sin turn
            // it back into x and y offsets.
            angleToPlayer = Mathf.Atan2(player.transform.position.y - (eyes.transform.position.y),
                                        player.transform.position.x - (eyes.transform.position.x));
            // The offset grows with distance. With eyeRadius 0.5 and threshold 10, a player 4
            // units away gives 0.5 * 4 / 10 = 0.2 units from the centre.
            eyeTargetPos = new Vector3(transform.TransformPoint(eyeCenterPos).x + (eyeRadius * Mathf.Cos(angleToPlayer) * distanceToPlayer / distanceThreshold),
                                        transform.TransformPoint(eyeCenterPos).y + (eyeRadius * Mathf.Sin(angleToPlayer) * distanceToPlayer / distanceThreshold), 
                                        transform.TransformPoint(eyeCenterPos).z);            
        }
        else
        {
            // angleToPlayer is not recomputed here. Out of range the eyes keep the last direction,
            // or angle 0 (to the right) if the player was never in range.
            eyeTargetPos = new Vector3(transform.TransformPoint(eyeCenterPos).x + (eyeRadius * Mathf.Cos(angleToPlayer)),
                                        transform.TransformPoint(eyeCenterPos).y + (eyeRadius * Mathf.Sin(angleToPlayer)), 
                                        transform.TransformPoint(eyeCenterPos).z);
        }

        // MoveTowards caps each step at 1 * deltaTime, so the eyes travel at most one unit per
        // second toward the target.
        eyes.transform.position = Vector3.MoveTowards(eyes.transform.position, eyeTargetPos, 1 * Time.deltaTime);
    }
}
