/*
 * On each collision with a projectile-tagged body outside the cooldown, the boss loses drag and
 * mass tied to the projectile's speed, with both floored at 1. Its scale also shrinks by 0.05 per
 * axis, down to no less than 0.5, and further hits are ignored for cooldownTime seconds.
 */
using UnityEngine;

public class BossShrink : MonoBehaviour
{
    public float cooldownTime = 0.5f;
    private bool canTrigger = true;   
    private Rigidbody2D rb;
    private Vector3 initialScale;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        initialScale = transform.localScale;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (canTrigger && other.gameObject.CompareTag("projectile"))
        {
            Rigidbody2D projectileRb = other.gameObject.GetComponent<Rigidbody2D>();
            // Speed is rounded to one decimal and then multiplied by 1000: 3.46 becomes 3.5 and
            // then 3500. Any hit above 0.05 speed therefore removes 1000 or more.
            float weightFactor = 1000 * (Mathf.Round(10 * projectileRb.velocity.magnitude) / 10);
            Debug.Log(projectileRb.velocity.magnitude);
            rb.drag -= weightFactor;
            rb.mass -= weightFactor;
            rb.drag = Mathf.Max(rb.drag,1);
            rb.mass = Mathf.Max(rb.mass,1);
            Vector3 weakenedScale = transform.localScale - new Vector3(0.05f, 0.05f, 0.05f);  
            weakenedScale = new Vector3(
                Mathf.Max(weakenedScale.x, 0.5f),
                Mathf.Max(weakenedScale.y, 0.5f),
                Mathf.Max(weakenedScale.z, 0.5f)
            );          
            transform.localScale = weakenedScale;
            canTrigger = false;
            // ResetCooldown sets canTrigger back to true once cooldownTime seconds have passed.
            Invoke("ResetCooldown", cooldownTime);        
        }
    }

    void ResetCooldown()
    {
        canTrigger = true;
    }
}
