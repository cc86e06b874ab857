using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Charged projectile. It follows its spawn point until fired, then refunds the meter used either
/// after duration or on hitting a boss.
/// </summary>
public class Bullet : MonoBehaviour
{
    public GameObject player;
    public GameObject SpawnLocation;
    public float duration = 3f;
    public bool firebulletCheck;

    private float rechargeValue;

    void Start()
    {
        SpawnLocation = transform.parent.gameObject;
        player = SpawnLocation.transform.parent.gameObject;
        
        firebulletCheck = false;
        // Charging shots stay on this layer, so they can be separated from fired ones on Default.
        gameObject.layer = LayerMask.NameToLayer("Charging");
        
        
    }

    void Update()
    {
        if(firebulletCheck == false)
        {
            transform.position = SpawnLocation.transform.position;
        }
        else if(firebulletCheck == true)
        {
            gameObject.layer = LayerMask.NameToLayer("Default");
            
            // The ignore setting is global between the two layers.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Charging"), gameObject.layer, true);
        }
        
    }

private void OnCollisionEnter2D(Collision2D other)
{
    // Check if the object being collided with belongs to a boss
if (other.transform.parent?.parent?.gameObject.name.Contains("Boss") == true &&
        other.transform.localScale != new Vector3(0.5f, 0.5f, 0.5f))
    {
        // Increase the bullet meter associated with the player object
        if (player != null)
        {
            // Accesses the ChargeBlast component on the player object and increases the bullet meter by the specified rechargeValue amount, ensuring that the meter does not exceed its maximum value.
            ChargeBlast chargeBlast = player.GetComponent<ChargeBlast>();
            if (chargeBlast != null)
            {
                chargeBlast.bulletMeter += rechargeValue;
                chargeBlast.bulletMeter = Mathf.Min(chargeBlast.bulletMeter, chargeBlast.maxBulletMeter);
            }
        }

            // Destroy the bullet
            Destroy(gameObject);
        }
    }

    
    

    public void DestroyBullet(float decreaseValue)
    {
        // With defaults, a main-fire charge of up to half a second (10 meter) makes the bullet
        // live twice as long.
        if(decreaseValue <= 10f)
        {
            duration *= 2f;
        }
        // Stored so that a boss hit refunds the same amount.
        rechargeValue = decreaseValue;
        StartCoroutine(Coroutine_Destroy(duration, decreaseValue));
    }
    private IEnumerator Coroutine_Destroy(float duration, float decreaseValue)
    {
        if(decreaseValue != 986f)
        {
            yield return new WaitForSeconds(duration);

            if(player != null)
            {
                ChargeBlast chargeBlast = player.GetComponent<ChargeBlast>();
                // If a boss hit destroys the bullet first, the coroutine stops with it, so the
                // meter is refunded only once.
                chargeBlast.bulletMeter += decreaseValue;
                if(chargeBlast.bulletMeter > chargeBlast.maxBulletMeter)
                {
                    chargeBlast.bulletMeter = chargeBlast.maxBulletMeter;
                }

            }
            Destroy(gameObject);
        }
    }
}
