/*
 * Turns mouse input into a charged shot. Pressing a button spawns a projectile at projectileSpawn,
 * holding it grows the shot and drains bulletMeter, and releasing it or reaching a time or meter
 * limit launches it with an impulse and kicks the player the other way. Update drives
 * StartCharging, Charge and Fire across frames, and isCharging and isProjectileSpawned block a new
 * shot until the current one is out. The drained amount is passed to the launched Bullet or Beam,
 * which adds it back to bulletMeter later. Update also shows the player's speed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ChargeBlast : MonoBehaviour
{
    public GameObject projectile;
    public GameObject blackHoleProjectile;
    public GameObject BEAM;
    private Animator BeamAnim;
    
    public Rigidbody2D player;
    public float minScale = 1f;
    public float maxScale = 5f;
    public float maxChargeTime = 3f;
    public float maxBulletMeter = 100f;
    public float bulletMeterDecreaseRate = 20f;
    public float bulletMeter = 100f;
    public bool canFire = true;
    private bool isCharging;
    private float chargeTime;
    /// <summary>
    /// Running total of meter drained during the current charge. It is passed to the bullet or beam
    /// on Fire so it can be refunded.
    /// </summary>
    private float decreaseValue;
    /// <summary>
    /// Stays true from StartCharging until launch. While it is true, neither button can start
    /// another charge. Beam.FIRE_Coroutine clears it for beam shots.
    /// </summary>
    public bool isProjectileSpawned = false;
    private GameObject currentProjectile;
    public Transform projectileSpawn;
    public Text bulletMeterText;
    public Transform locale;

    public Vector2 direction;

    public ProjectilePath projectilePath;
    /// <summary>
    /// Which button started the charge. Each blocks the other button's press, and both are cleared
    /// after a Bullet launch.
    /// </summary>
    public bool mainFire;
    public bool altFire;
    public bool altFireUnlocked = false;
    public bool reverseRecoilMode;
    public bool blackHoleMode;
    public bool hydraMode;
    public bool BEAMMode;
    public bool giantMode;
    public SpriteRenderer playerSprite;
    
    public TextMeshProUGUI speedcounter;
    
    void Start()
    {
        direction = projectileSpawn.up;
    }

void Update()
    {
        // Rounds to one decimal, e.g. magnitude 3.14 gives 31.4, which rounds to 31 and becomes
        // 3.1.
        float speed = Mathf.Round(player.velocity.magnitude * 10f) / 10f;

        if (speedcounter != null)
        {
            speedcounter.text = speed.ToString() + "m/s";
        }

        // Charge sets canFire false when the meter hits zero. Any refund that lifts the meter
        // above zero re-enables firing here.
        if(bulletMeter > 0)
        {
            canFire = true;
        }
        if (!isProjectileSpawned && canFire && Input.GetMouseButtonDown(0) && !altFire)
        {
            // With alt fire unlocked the colour follows the giant or hydra augment, or stays as it
            // was if neither is set.
            if (altFireUnlocked)
            {
                if(giantMode)
                {
                    playerSprite.color = new Color(1, 0.5f, 0, 1);
                }
                else if(hydraMode)
                {
                    playerSprite.color = Color.magenta;
                }
            }
            else
            {
                playerSprite.color = Color.blue;
            }
            mainFire = true;
            StartCharging();
        }
        else if (isCharging && Input.GetMouseButton(0))
        {
            // Holding either button while charging keeps the charge growing.
            Charge();
        }
        else if (Input.GetMouseButtonUp(0) && isCharging)
        {
            Fire();
        }

        if (!isProjectileSpawned && canFire && Input.GetMouseButtonDown(1) && !mainFire && altFireUnlocked)
        {
            // Alt fire only starts when one of these modes is set. Otherwise the right click does
            // nothing.
            if(blackHoleMode || reverseRecoilMode || BEAMMode)
            {
                if(reverseRecoilMode)
                {
                    playerSprite.color = Color.green;
                }
                else if(blackHoleMode)
                {
                    playerSprite.color = Color.grey;
                }
                
                altFire = true;
                StartCharging();
            }

           
        }
        else if (isCharging && Input.GetMouseButton(1))
        {
           
            Charge();
        }
        else if (Input.GetMouseButtonUp(1) && !BEAMMode && isCharging)
        {
            // In BEAM mode, releasing the right button does not fire. The beam launches only from
            // Charge's time or meter checks.
            Fire();
        }
    }

    void StartCharging()
    {
        isCharging = true;
        chargeTime = 0f;

        // Picks the prefab from the active mode. Beam and black hole apply only to alt fire, and
        // everything else uses the normal projectile.
        if(BEAMMode && altFire)
        {
            currentProjectile = Instantiate(BEAM, projectileSpawn.position, Quaternion.identity);
            // Kept so Fire can set the beam's "Ready" trigger.
            BeamAnim = currentProjectile.GetComponentInChildren<Animator>();
        }
        else if(blackHoleMode && altFire)
        {
            currentProjectile = Instantiate(blackHoleProjectile, projectileSpawn.position, Quaternion.identity);
        }
        else
        {
            currentProjectile = Instantiate(projectile, projectileSpawn.position, Quaternion.identity);
        }
        
        
        // Parenting to locale makes the charging shot move with it. Fire detaches it again.
        currentProjectile.transform.parent = locale;
        isProjectileSpawned = true; 
    }

    void Charge()
    {


        // Charging only progresses while the meter is in (0, maxBulletMeter].
        if (isCharging && bulletMeter > 0 && bulletMeter <= maxBulletMeter)
        {
            // The black-hole alt shot drains twice as fast. With rate 20 and a 0.02 s frame that
            // is 0.8 per frame instead of 0.4. decreaseValue grows by the same amount the meter
            // loses.
            if(altFire && blackHoleMode)
            {
                decreaseValue += Time.deltaTime * bulletMeterDecreaseRate * 2f;
            }
            else
            {
                decreaseValue += Time.deltaTime * bulletMeterDecreaseRate;
            }

            chargeTime += Time.deltaTime;
            float scale = 0f;

            // Mathf.Lerp clamps its t, so growth stops at the limit. With defaults (1, 5, 3 s) the
            // beam grows 1→17.5 over 6 s, the black hole 2→10 over 3 s, and the normal shot 1→5
            // over 3 s.
            if(BEAMMode && altFire)
            {
                scale = Mathf.Lerp(minScale, maxScale * 3.5f, chargeTime / (maxChargeTime * 2f));
            }
            else if(blackHoleMode && altFire)
            {
                scale = Mathf.Lerp((minScale * 2f), maxScale* 2f, chargeTime / (maxChargeTime));
            }
            else
            {
                scale = Mathf.Lerp(minScale, maxScale, chargeTime / (maxChargeTime));
            }            
            currentProjectile.transform.localScale = new Vector3(scale, scale, 1f);

            Rigidbody2D bullet = currentProjectile.GetComponent<Rigidbody2D>();
            if(bullet != null)
            {
                // Mass ignores the mode's scale and always uses the normal curve. At 1.5 s with
                // defaults the lerp is 3, giving a mass of 18.
                bullet.mass = Mathf.Lerp(minScale, maxScale, chargeTime / (maxChargeTime)) * 6f;    
            }     


            
            if(altFire && blackHoleMode)
            {
                bulletMeter -= Time.deltaTime * bulletMeterDecreaseRate * 2f;
            }
            else
            {
                bulletMeter -= Time.deltaTime * bulletMeterDecreaseRate;
            }

            
            if(bulletMeter <= 0)
            {
                bulletMeter = 0;
                canFire = false;
            }

            // Auto-fires at the charge limit: 2 × maxChargeTime for the beam, maxChargeTime for
            // other shots. An empty meter also fires, whatever the mode.
            if(BEAMMode && altFire && chargeTime >= (maxChargeTime * 2f))
            {
                Fire();
                return;
            }
            else if((mainFire && chargeTime >= maxChargeTime) || bulletMeter <= 0)
            {
                Fire();
                return;
            }
            else if((!BEAMMode && altFire) && chargeTime >= maxChargeTime)
            {
                Fire();
                return;
            }
            projectilePath.aim = true;
            // Preview line points from this object through the spawn point, two units per second
            // of charge.
            Vector3 aimDirection = (projectileSpawn.position - transform.position).normalized;
            projectilePath.projectileDestination = projectileSpawn.position + aimDirection * chargeTime * 2f;
        }
        
    }


    void Fire()
    {
        // Does nothing unless a charge is in progress, so a button release after an auto-fire is
        // ignored.
        if (isCharging)
        {
        projectilePath.aim = false;
        isCharging = false;

        Rigidbody2D bullet = currentProjectile.GetComponent<Rigidbody2D>();
        

        Bullet bulletScript = currentProjectile.GetComponent<Bullet>();
        // Detaching lets the shot move on its own instead of following locale.
        currentProjectile.transform.parent = null;

        if(bulletScript != null)
        {
            bulletScript.firebulletCheck = true;
        }

        if (bullet != null && bulletScript != null)
        {
            
        
           // This path runs only for shots that have both a Rigidbody2D and a Bullet.
           // DestroyBullet gets the drained amount before it is reset.
           isProjectileSpawned = false;
           direction = projectileSpawn.up;
           bulletScript.DestroyBullet(decreaseValue);
           decreaseValue = 0f;

            if (mainFire)
            {
                // An impulse changes velocity by impulse ÷ mass. At 1.5 s of charge the bullet
                // gains 1.5 × 8 = 12 units/s and the player 1.5 × 2 = 3 units/s backwards.
                bullet.AddForce(direction * chargeTime * bullet.mass * 8, ForceMode2D.Impulse);
                player.AddForce(-direction * chargeTime * player.mass * 2, ForceMode2D.Impulse);
                
            }
            else if(reverseRecoilMode)
            {
                // The bullet gets only chargeTime units/s, while the player is pushed back 3.9 ×
                // chargeTime (5.85 at 1.5 s).
                bullet.AddForce(direction * chargeTime * bullet.mass, ForceMode2D.Impulse);
                player.AddForce(-direction * chargeTime * player.mass * (3.9f), ForceMode2D.Impulse);
            }
            else if(blackHoleMode)
            {
                // The black hole always moves at 2 units/s whatever the charge. The player still
                // recoils chargeTime units/s.
                bullet.AddForce(direction * bullet.mass * 2, ForceMode2D.Impulse);
                player.AddForce(-direction * chargeTime * player.mass, ForceMode2D.Impulse);
            }

            
            altFire = false;
            mainFire = false;
        }
        else
        {
            // A shot without a Bullet lands here. In BEAM mode the beam then fires, and its
            // coroutine refunds decreaseValue and clears altFire, isProjectileSpawned and
            // BEAMMode.
            if(BEAMMode)
            {
                BeamAnim.SetTrigger("Ready");
                    currentProjectile.GetComponentInChildren<Beam>().FIRE(decreaseValue);
            }
        }
    }
}

}
