/*
 * The charged beam shot. While charging it follows its spawn point and plays a looping charge
 * sound on the "SFX" object's AudioSource. ChargeBlast.Fire calls FIRE, which waits one second,
 * plays the beam animation, and enables the hit box for the length of the Scream clip. It then
 * refunds the drained meter, clears the player's alt-fire, spawned and BEAM flags so the beam must
 * be regained, and destroys the parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Beam : MonoBehaviour
{
    public Animator BeamAnim;
    public GameObject player;
    public GameObject SpawnLocation;
    public BoxCollider2D box;
    public float duration = 5f;

    public AudioClip Scream;
    public AudioClip Charging;
    private GameObject sfxObject;
    private AudioSource audioSource;


    

    void Start()
    {
        sfxObject = GameObject.Find("SFX");
        audioSource = sfxObject.GetComponent<AudioSource>(); 

        // Expects to sit two levels below the spawn point, with the player as the spawn point's
        // parent.
        SpawnLocation = transform.parent.parent.gameObject;
        player = SpawnLocation.transform.parent.gameObject;
        Debug.Log(player.name);
        audioSource.clip = Charging;
        audioSource.volume = 0.1f;
        audioSource.loop = true;
        audioSource.Play();


    }

    void Update()
    {
        if(SpawnLocation != null)
        {
            transform.position = SpawnLocation.transform.position;
            
            // Rotates so the beam's up axis matches the spawn point's up axis.
            Quaternion horizontal = Quaternion.FromToRotation(Vector3.up, SpawnLocation.transform.up);
            
            transform.rotation = horizontal;
        }
        
    }

    public void FIRE(float decreaseValue)
    {
        StartCoroutine(FIRE_Coroutine(decreaseValue));
    }

    private IEnumerator FIRE_Coroutine(float decreaseValue)
    {
        audioSource.Stop();
        audioSource.loop = false;
        audioSource.volume = 0.5f;
        
        yield return new WaitForSeconds(1f);

        BeamAnim.SetTrigger("Beam");
        box.enabled = true;
        audioSource.PlayOneShot(Scream);
        yield return new WaitForSeconds(Scream.length);

        if(player != null)
        {
            ChargeBlast chargeBlast = player.GetComponent<ChargeBlast>();
            // Refund is capped at maxBulletMeter.
            chargeBlast.bulletMeter += decreaseValue;
            if(chargeBlast.bulletMeter > chargeBlast.maxBulletMeter)
            {
                chargeBlast.bulletMeter = chargeBlast.maxBulletMeter;
            }
            chargeBlast.altFire = false;
            chargeBlast.isProjectileSpawned = false;
            chargeBlast.BEAMMode = false;

        }

        Destroy(gameObject.transform.parent.gameObject);


    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if(!(other.CompareTag("Player")))
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
        
            if (rb != null)
            {
                Vector2 direction = transform.up;
                // Unity returns the fixed step for deltaTime here. At 0.02 s the force is 200 ×
                // mass, so every body accelerates at 200 units/s² along the beam regardless of
                // mass.
                rb.AddForce(direction * 10000f * Time.deltaTime * rb.mass);

            }
        }
        
        
    }
}
