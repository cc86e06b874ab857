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

        if(horizontal != 0 || vertical != 0)
        {
            Vector2 PLAYERmovement = new Vector2(horizontal, vertical);
            rb.velocity = new Vector2(PLAYERmovement.x * speed, PLAYERmovement.y * speed);
        }
    }
}
