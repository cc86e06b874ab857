/*
 * Sets the Rigidbody2D velocity directly from the Horizontal and Vertical axes times speed.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody2D rb;

    public float speed = 3f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        // With no input the velocity is left unchanged, so recoil and other forces keep moving the
        // player.
        if(horizontal != 0 || vertical != 0)
        {
            rb.velocity = new Vector2(horizontal * speed, vertical * speed);
        }
    }
}
