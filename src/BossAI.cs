using UnityEngine;

/// <summary>
/// Moves the boss along the children of patrolRouteTransform in order and loops back to the first.
/// While TrackPlayer is set, it also snaps to face the direction stored in bossChargeAttack.
/// </summary>
public class BossAI : MonoBehaviour
{
    public bool TrackPlayer = false;
    public float moveSpeed = 1f;
    public BossChargeAttack bossChargeAttack;
    public Transform[] patrolDestinations;
    public Transform currentDestination;
    public int DestinationIndex;
    public Transform patrolRouteTransform;
    private float rotationSpeed = 100f;
    public Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        // Collect positions from child nodes at the start
        if (patrolRouteTransform != null)
        {
            int childCount = patrolRouteTransform.childCount;
            // Child order under the route sets the patrol order.
            patrolDestinations = new Transform[childCount];

            for (int i = 0; i < childCount; i++)
            {
                patrolDestinations[i] = patrolRouteTransform.GetChild(i);
            }
        }
        else
        {
            Debug.LogError("PatrolRoute not found!");
        }

        // Set the first destination
        GetNextDestination();
    }

    // Update is called once per frame
    void Update()
    {
        if(TrackPlayer)
        {
            Vector2 playerTrackDirection = bossChargeAttack.enemyDirection.normalized;
            // Atan2 gives the angle from the +x axis, so the boss's local +x is its facing. For
            // example, direction (0,1) gives 90 degrees.
            float playerTrackRotation = Mathf.Atan2(playerTrackDirection.y,playerTrackDirection.x) * Mathf.Rad2Deg;
            Quaternion playerTargetRotation = Quaternion.Euler(0f,0f,playerTrackRotation);
            // Set directly instead of eased, so the turn toward the player is instant.
            transform.rotation = playerTargetRotation;
        }
        // Check if there's a valid destination
        if (currentDestination != null)
        {
            MoveTowardsDestination();
        }            
    }    
  

    void MoveTowardsDestination()
    {
        
        // Move the enemy towards the destination
        transform.position = Vector2.MoveTowards(transform.position, currentDestination.position, moveSpeed * Time.deltaTime);
        
        // Path facing is skipped while tracking so the two rotations don't fight. Movement
        // continues either way.
        if(!TrackPlayer)
        {
            // Rotate to face the direction of movement
            Vector2 directionToMove = (currentDestination.position - transform.position).normalized;
            float rotationAngle = Mathf.Atan2(directionToMove.y, directionToMove.x) * Mathf.Rad2Deg;
            Quaternion targetRotation = Quaternion.Euler(0f, 0f, rotationAngle);
            // The turn is capped at rotationSpeed degrees per second, about 1.7 degrees per frame
            // at 60 fps.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }

        // Check if we reached the destination
        if (Vector2.Distance(transform.position, currentDestination.position) < 0.1f)
        {
            // Get the next destination
            GetNextDestination();
        }
    }

    void GetNextDestination()
    {
         // Set the next sequential destination
        if (patrolDestinations.Length > 0)
        {
            // The index is read before it is incremented, so the first call targets child 0.
            // DestinationIndex always names the point after the current one.
            currentDestination = patrolDestinations[DestinationIndex];
            DestinationIndex++;

            // Wrap around to the beginning if reaching the last destination
            if (DestinationIndex >= patrolDestinations.Length)
            {
                // With three points the order is 0,1,2,0,1...
                DestinationIndex = 0;
            }
        }
    }

}
