using UnityEngine;

/// <summary>
/// Turns toward the cursor only when the cursor ray hits a 2D collider. With sensitivity 100, the
/// Slerp factor reaches 1 at any frame time of 0.01 s or more, so the turn is immediate.
/// </summary>
public class MouseLook : MonoBehaviour
{
    public Camera playerCamera;
    public float mouseSensitivity = 100f;

    void Update()
    {
        if (playerCamera == null)
        {
            Debug.LogError("Player camera not assigned to MouseLook script.");
            return;
        }

        // Get the mouse position in world space using the player's camera
        Ray mouseRay = playerCamera.ScreenPointToRay(Input.mousePosition);

        // Check if the ray hits any 2D colliders
        RaycastHit2D hit = Physics2D.Raycast(mouseRay.origin, mouseRay.direction);

        // Rotate the object towards the mouse cursor only if the ray hits a 2D collider
        if (hit.collider != null)
        {
            Vector2 direction = hit.point - (Vector2)transform.position;

            // Calculate the angle between the current rotation and the direction to the mouse cursor
            float targetAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Gradually change the rotation to look at the mouse cursor
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, targetAngle), mouseSensitivity * Time.deltaTime);
        }
    }
}
