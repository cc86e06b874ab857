using UnityEngine;

public class PlayerTracker : MonoBehaviour
{
    public Transform player;// Reference to the player's Transform component
    public float lerpSpeed = 5f; // Speed of camera movement (adjust as needed)

    void LateUpdate()
    {
        if (player != null)
        {
            // Calculate the target position for the camera (player's position)
            Vector3 targetPosition = new Vector3(player.position.x, player.position.y, transform.position.z);

            // Each frame closes lerpSpeed × deltaTime of the gap, and z is kept so the camera
            // stays at its depth.
            transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed * Time.deltaTime);

        }
    }
}
