/*
 * Each frame the boss casts a ray toward the object tagged Player. When the first hit on
 * detectionLayer is the player and no shot is charging, it spawns a projectile at projectileSpawn,
 * grows its scale and mass over a random charge time, then releases it with an impulse toward the
 * player. It sets BossAI.TrackPlayer, and BossAI reads enemyDirection to turn the boss toward the
 * player. While charging it also gives ProjectilePath an aim point.
 */
using UnityEngine;

public class BossChargeAttack : MonoBehaviour
{
    public GameObject projectile;
    public GameObject blackholeProjectile;
    public Rigidbody2D enemy;
    public float minScale = 1f;
    public float maxScale = 5f;
    public float maxChargeTime = 3f;
    public float randomCharge;
    public bool canFire = true;
    public bool alt = false;
    private bool isCharging = false;
    private float chargeTime = 0f;
    private GameObject currentProjectile;
    public Transform projectileSpawn;
    public Transform locale;
    public GameObject player;
    /// <summary>
    /// Boss-to-player vector, recomputed every frame while a player exists; BossAI reads it to set
    /// the boss rotation.
    /// </summary>
    public Vector2 enemyDirection;
    public LayerMask detectionLayer;
    public BossAI bossAI;
    /// <summary>
    /// Saved only when the ray hits something other than the player; it becomes the firing target
    /// if TrackPlayer is false at release.
    /// </summary>
    private Vector3 lastPlayerPosition;
    private Vector2 direction;
    public ProjectilePath projectilePath;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }
    void Update()
    {
        if(player != null)
        {
            enemyDirection = player.transform.position - transform.position;            
            // The ray reaches 8 units, while the debug line drawn below is only 5 units long.
            RaycastHit2D enemyRay = Physics2D.Raycast(transform.position, enemyDirection.normalized, 8f, detectionLayer);
            Debug.DrawRay(transform.position,enemyDirection.normalized * 5, Color.blue);
            // Evaluated only while not charging, so TrackPlayer and lastPlayerPosition keep their
            // values during a charge.
            if (enemyRay.collider != null && !isCharging)
            {
                if(enemyRay.collider.gameObject == player)
                {
                    bossAI.TrackPlayer = true;    
                    StartChargingE();
                }
                else
                {
                    bossAI.TrackPlayer = false;
                    lastPlayerPosition = player.transform.position;
                }                
                
            }

            if (isCharging)
            {
                ChargeE();
            }
        }
    }

    void StartChargingE()
    {
        isCharging = true;
        chargeTime = 0f;
        // The float overload of Range includes both ends, so with maxChargeTime 3 this is 0 to 4
        // seconds. A floor of 0 or 3 picks the blackhole: 0.6 or 3.7 gives a blackhole, 2.4 a
        // normal shot.
        randomCharge = Random.Range(chargeTime, maxChargeTime + 1);
        if (Mathf.Floor(randomCharge) % 3 == 0)
        {
            alt = true;
            currentProjectile = Instantiate(blackholeProjectile, projectileSpawn.position, Quaternion.identity);            
        }
        else
        {
            alt = false;
            currentProjectile = Instantiate(projectile, projectileSpawn.position, Quaternion.identity);
        }
        // The parent is set before the projectile's first frame, so EnemyBullet.Start records
        // locale as the point to follow and does not start its own destroy timer.
        currentProjectile.transform.parent = locale;
    }

    void ChargeE()
    {
        chargeTime += Time.deltaTime;
        // Lerp clamps its fraction, so scale holds at maxScale at the end. With defaults and
        // randomCharge 2, after 1 s the scale is 1 + 0.5 × 4 = 3 and the mass becomes 9.
        float scaleFactor = Mathf.Lerp(minScale, maxScale, chargeTime / randomCharge);
        currentProjectile.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        Rigidbody2D projectileRb = currentProjectile.GetComponent<Rigidbody2D>();
        if (projectileRb != null)
        {   
            projectileRb.mass = scaleFactor * 3;
        }
        // Check if the projectile is at the max charge
        if (chargeTime >= randomCharge)
        {
            FireE();
            return;
        }
            // The aim point lies past the spawn point, in the boss-to-spawn direction, at
            // chargeTime × 2 units; after 1.5 s that is 3 units out.
            projectilePath.aim = true;
            Vector3 aimDirection = (projectileSpawn.position - transform.position).normalized;
            projectilePath.projectileDestination = projectileSpawn.position + aimDirection * chargeTime * 2;
        }

    void FireE()
    {

        if (isCharging)
        {
            projectilePath.aim = false;
            isCharging = false;
            // Detaching stops the projectile riding with locale; the firebulletCheck set below
            // also stops EnemyBullet snapping it back each frame.
            currentProjectile.transform.parent = null;
            Rigidbody2D projectileRb = currentProjectile.GetComponent<Rigidbody2D>();
            EnemyBullet bulletReference = currentProjectile.GetComponent<EnemyBullet>();
            bulletReference.firebulletCheck = true;
            if (projectileRb != null && bulletReference != null)
            {
                // Starts EnemyBullet's timer, so the released projectile is destroyed after its
                // duration.
                bulletReference.DestroyBullet();
                // If the player was not in sight at the last check, aim at the last position saved
                // when the ray was blocked.
                if(!bossAI.TrackPlayer)
                {
                    direction = (lastPlayerPosition - currentProjectile.transform.position);
                }
                else
                {
                    direction =  (player.transform.position - currentProjectile.transform.position);
                }
                direction = direction.normalized;
                // Apply force toward the player
                if(alt)
                {
                    // The impulse grows with both charge time and mass. With chargeTime 2 and mass
                    // 9, a blackhole gets 18 and a normal shot gets 72.
                    projectileRb.AddForce(direction * chargeTime * projectileRb.mass, ForceMode2D.Impulse);
                }
                else
                {
                    projectileRb.AddForce(direction * chargeTime * projectileRb.mass * 4, ForceMode2D.Impulse);
                }
                
                
            }
        }
    }
}
