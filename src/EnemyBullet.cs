/*
 * The projectile copies the position of the object that was its parent at Start every frame until
 * firebulletCheck is set. It then moves to the Default layer and turns off collisions between the
 * Charging and Default layers. A bullet without a parent at Start is destroyed after duration
 * seconds; otherwise destruction waits for DestroyBullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public GameObject SpawnLocation;
    public bool firebulletCheck;
    public float duration = 3f;
    void Start()
    {
        // Check if the parent object of this object is not null
        if (transform.parent != null)
        {
             SpawnLocation = transform.parent.gameObject;
        }
        else
        {
            // Start the coroutine to destroy the bullet after the set duration
            StartCoroutine(Coroutine_Destroy(duration));
        }
        firebulletCheck = false;
        // It starts on the Charging layer and stays there while held at the spawn point.
        gameObject.layer = LayerMask.NameToLayer("Charging");
    }

    void Update()
    {
        if (!firebulletCheck)
        {
            transform.position = SpawnLocation.transform.position;
        }
        else
        {     
            gameObject.layer = LayerMask.NameToLayer("Default");   
            // IgnoreLayerCollision is a global physics setting for the pair of layers, so it
            // applies to every object on them, and it is repeated each frame after firing.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Charging"), gameObject.layer, true);
            
        }  
    }

    public void DestroyBullet()
    {
         StartCoroutine(Coroutine_Destroy(duration));
    }
    /// <summary>
    /// The parameter hides the field of the same name; only the value passed in is used.
    /// </summary>
    private IEnumerator Coroutine_Destroy(float duration)
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
