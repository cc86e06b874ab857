/*
 * Enemy version of the charged shot. Each frame it casts a 5-unit ray toward the object tagged
 * Player on detectionLayer. When the ray hits the player and no charge is running, it starts a
 * charge with a random length. ChargeE grows the shot each frame until that length is reached,
 * then FireE launches it. The target is the player's current position while EnemyAI.TrackPlayer is
 * true, otherwise the last position recorded while the player was out of sight.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemyChargeBlast : MonoBehaviour
{
    public GameObject projectile;
    public Rigidbody2D enemy;
    public float minScale = 1f;
    public float maxScale = 5f;
    public float maxChargeTime = 3f;
    public float randomCharge;
    private float minChargeTime = 1f;
    private bool isCharging;
    private float chargeTime;
    private GameObject currentProjectile;
    public Transform projectileSpawn;
    public Transform locale;
    public GameObject player;
    public Vector2 enemyDirection;
    public LayerMask detectionLayer;
    public EnemyAI enemyAi;
    private Vector3 lastPlayerPosition;
    public bool canFire = true;

    private Vector2 direction;

    public ProjectilePath projectilePath;

    // Start is called before the first frame update
    void Start()
    {
        // Found once at start. If nothing has the tag, Update does nothing.
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
        enemyDirection = player.transform.position - transform.position;
        // The ray is 5 units long, so the player is only detected within that range and with no
        // closer collider on detectionLayer in between.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, enemyDirection.normalized, 5f, detectionLayer);

        Debug.DrawRay(transform.position, enemyDirection.normalized * 5, Color.blue);
      
        // While a charge is running and the player is still hit, neither branch runs, so
        // TrackPlayer stays true.
        if (hit.collider != null && !isCharging)
        {
            if (hit.collider.gameObject == player)
            {
                enemyAi.TrackPlayer = true;
                StartChargingE();
            }
        }
        else if (hit.collider == null || hit.collider.gameObject != player)
        {
            enemyAi.TrackPlayer = false;
            // Updated every frame the player is not seen. FireE aims here when not tracking.
            lastPlayerPosition = player.transform.position;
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
        // The float overload includes both ends, so with defaults the charge lasts between 1 and 4
        // seconds.
        randomCharge = Random.Range(minChargeTime, maxChargeTime+1.0f);
        currentProjectile = Instantiate(projectile, projectileSpawn.position, Quaternion.identity);
        currentProjectile.transform.parent = locale;
    }

    void ChargeE()
    {   
        chargeTime += Time.deltaTime;
        // With randomCharge 2 the scale is 3 at one second. The lerp is clamped, so it stops at
        // maxScale.
        float scale = Mathf.Lerp(minScale, maxScale, chargeTime / (randomCharge));
        currentProjectile.transform.localScale = new Vector3(scale, scale, 1f);

        Rigidbody2D bullet = currentProjectile.GetComponent<Rigidbody2D>();
        if(bullet != null)
        {
            // At scale 3 this gives a mass of 9.
            bullet.mass = scale * 3.0f;    
        }     

        // Fires on the first frame that charge time reaches the random target.
        if(chargeTime >= randomCharge)
        {
            FireE();
            return;
        }
        projectilePath.aim = true;
        Vector3 direction = (projectileSpawn.position - transform.position).normalized;
        // Same preview as the player's shot: a line through the spawn point, two units per second
        // of charge.
        projectilePath.projectileDestination = projectileSpawn.position + direction * chargeTime * 2f;
    }


    void FireE()
    {
        if (isCharging)
        {
        projectilePath.aim = false;
        isCharging = false;
        currentProjectile.transform.parent = null;
        Rigidbody2D bullet = currentProjectile.GetComponent<Rigidbody2D>();
        EnemyBullet enemyBullet = currentProjectile.GetComponent<EnemyBullet>();

        enemyBullet.firebulletCheck = true;

        if (bullet != null && enemyBullet != null)
        {
            enemyBullet.DestroyBullet();
        
            if(!enemyAi.TrackPlayer)
            {
                // The Vector3 difference is stored in the Vector2 field, so z is dropped.
                direction = lastPlayerPosition - currentProjectile.transform.position;
            }
            else
            {
                direction = player.transform.position - currentProjectile.transform.position;
            }
            direction = direction.normalized;
            // The impulse scales with mass, so the shot gains 4 × chargeTime units/s. A 2-second
            // charge gives 8.
            bullet.AddForce(direction * chargeTime * bullet.mass * 4, ForceMode2D.Impulse);
        }
    }
    }
}
