/*
 * Pulls rigidbodies inside its trigger toward its centre every physics step. A normal hole ignores
 * Player and other BlackHole objects. A boss hole ignores Enemy and BlackHole objects, so it pulls
 * the player. An obstacle hole ignores only BlackHole objects.
 */
using UnityEngine;

public class BlackHole : MonoBehaviour
{
    public float gravitationalForce = 10f;
    public bool boss;
    public bool obstacle;

    void OnTriggerStay2D(Collider2D other)
    {
        // Scaling by mass makes the pull an acceleration. At 10 and a 0.02 s step that is 0.2
        // units/s² per step.
        if(!(other.CompareTag("Player")) && !(other.CompareTag("BlackHole")) && !boss && !obstacle)
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
        
            if (rb != null)
            {
                Vector2 direction = (transform.position - other.transform.position).normalized;
                rb.AddForce(direction * gravitationalForce * Time.deltaTime * rb.mass);

            }
        }
        
          // These checks are independent ifs, so a hole with both boss and obstacle set pulls
          // non-enemies twice per step.
          if(!(other.CompareTag("Enemy")) && !(other.CompareTag("BlackHole")) && boss)
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
        
            if (rb != null)
            {
                Vector2 direction = (transform.position - other.transform.position).normalized;
                rb.AddForce(direction * gravitationalForce * Time.deltaTime * rb.mass);

            }
        }

        if(!(other.CompareTag("BlackHole")) && obstacle)
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
        
            if (rb != null)
            {
                Vector2 direction = (transform.position - other.transform.position).normalized;
                rb.AddForce(direction * gravitationalForce * Time.deltaTime * rb.mass);

            }
        }
    }
    
}
