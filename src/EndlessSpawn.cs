/*
 * SpawnID makes the spawner handle one kind of object: 0 powerups, 1 enemies, 2 obstacles. Start
 * collects the children of the matching spawn root as spawn points. Every spawnInterval seconds,
 * Update instantiates a random prefab from the matching list at a random point, avoiding the last
 * point when there is more than one. The new object is placed under the matching parent, and
 * spawned enemies sometimes get a shorter charge time.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessSpawn : MonoBehaviour
{
    public List<GameObject> enemyPrefabs;
    public List<GameObject> powerupPrefabs;
    public List<GameObject> obstaclePrefabs;
    public float spawnInterval = 5f; // Time between spawns

    /// <summary>
    /// Filled only in Start from the root that matches SpawnID; it stays null for any other SpawnID
    /// or a missing root, so Update never spawns.
    /// </summary>
    private Transform[] spawnDestinations;
    private float lastSpawnTime;
    public Transform enemySpawn;
    public Transform powerupSpawn;
    public Transform obstacleSpawn;
    public int SpawnID;
    /// <summary>
    /// The point used last, which GetRandomDestination avoids.
    /// </summary>
    private Transform lastSpawnedPosition;
    private Transform randomDestination;
    private GameObject randomEnemyPrefab;
    private GameObject randomPowerupPrefab;
    private GameObject randomObstaclePrefab;
    private GameObject spawnedEnemy;
    private GameObject spawnedPowerup;
    private GameObject spawnedObstacle;
    public GameObject powerupParent;
    public GameObject enemyParent;
    public GameObject obstacleParent;
    private int RandomNum;
    private EnemyChargeBlast trait;

    private void Start()
    {
        switch (SpawnID)
        {
            case 0:
                if(powerupSpawn != null)
                {
                // Fetch all child nodes from the node parent
                    int childCount = powerupSpawn.childCount;
                    spawnDestinations = new Transform[childCount];

                    for (int i = 0; i < childCount; i++)
                    {
                        spawnDestinations[i] = powerupSpawn.GetChild(i);
                    }
                }  
                break;
                
            case 1:
                if(enemySpawn != null)
                {
                    int childCount = enemySpawn.childCount;
                    spawnDestinations = new Transform[childCount];

                    for (int i = 0; i < childCount; i++)
                    {
                        spawnDestinations[i] = enemySpawn.GetChild(i);
                    }
                }  
                break;

            case 2:
                if(obstacleSpawn != null)
                {
                    int childCount = obstacleSpawn.childCount;
                    spawnDestinations = new Transform[childCount];

                    for (int i = 0; i < childCount; i++)
                    {
                        spawnDestinations[i] = obstacleSpawn.GetChild(i);
                    }
                }  
                break;              
        }
            // Starting the timer here makes the first spawn come one full interval after Start.
            lastSpawnTime = Time.time;
    }

    private void Update()
    {
        // Only spawn new prefabs if the list is not empty
        if (spawnDestinations != null && spawnDestinations.Length > 0)
        {
            // With the default of 5, a time of 12.3 against a last spawn at 7.1 gives 5.2, so it
            // spawns and the timer resets to 12.3. The overshoot of each frame is dropped rather
            // than carried forward.
            if (Time.time - lastSpawnTime >= spawnInterval && SpawnID == 1)
            {   
                SpawnRandomEnemy();
                lastSpawnTime = Time.time;
                
            }else if(Time.time - lastSpawnTime >= spawnInterval && SpawnID == 0)
            {   
                SpawnRandomPowerup();
                lastSpawnTime = Time.time;
            }
            else if(Time.time - lastSpawnTime >= spawnInterval && SpawnID == 2)
            {   
                SpawnRandomObstacle();
                lastSpawnTime = Time.time;
            }
        }
    }

    private void SpawnRandomEnemy()
    {
        if (enemyPrefabs.Count == 0)
        {
            Debug.LogWarning("No enemy prefabs assigned to the list.");
            return;
        }

        randomDestination = GetRandomDestination();
        randomEnemyPrefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Count)];
        spawnedEnemy = Instantiate(randomEnemyPrefab, randomDestination.position, randomDestination.rotation);
        trait = spawnedEnemy.GetComponentInChildren<EnemyChargeBlast>();
        // The int overload excludes the upper bound, so the result is 1 through 9; three of those
        // values (3, 6, 9) are divisible by 3.
        RandomNum = UnityEngine.Random.Range(1,10);
        if(RandomNum % 3 == 0) // 1 in 3 chance of a faster charging enemy
        {
            trait.maxChargeTime = 1f;
        }
        // Parenting happens after Instantiate, so the world position from the spawn point is kept.
        spawnedEnemy.transform.parent = enemyParent.transform;
        lastSpawnedPosition = randomDestination;
    }
    private void SpawnRandomPowerup()
    {
        if (powerupPrefabs.Count == 0)
        {
            Debug.LogWarning("No powerup prefabs assigned to the list.");
            return;
        }

        randomDestination = GetRandomDestination();
        randomPowerupPrefab = powerupPrefabs[Random.Range(0, powerupPrefabs.Count)];
        spawnedPowerup = Instantiate(randomPowerupPrefab, randomDestination.position, randomDestination.rotation);
        spawnedPowerup.transform.parent = powerupParent.transform;
        lastSpawnedPosition = randomDestination;
    }    
    private void SpawnRandomObstacle()
    {
        if (obstaclePrefabs.Count == 0)
        {
            Debug.LogWarning("No obstacles prefabs assigned to the list.");
            return;
        }

        randomDestination = GetRandomDestination();
        randomObstaclePrefab = obstaclePrefabs[Random.Range(0, obstaclePrefabs.Count)];
        spawnedObstacle = Instantiate(randomObstaclePrefab, randomDestination.position, randomDestination.rotation);
        spawnedObstacle.transform.parent = obstacleParent.transform;
        lastSpawnedPosition = randomDestination;
    }

    /// <summary>
    /// Redraws while the pick equals the last used point. With points A, B and C and a last point
    /// of B, drawing B again loops once more. With a single point, the length check ends the loop
    /// after the first draw.
    /// </summary>
    private Transform GetRandomDestination()
    {
        // Ensure we don't spawn at the same position as the last spawned prefab
        Transform destination;
        do
        {
            // The int Range excludes Length, so the index is always in bounds.
            destination = spawnDestinations[Random.Range(0, spawnDestinations.Length)];
        } while (destination == lastSpawnedPosition && spawnDestinations.Length > 1);

        return destination;
    }
}
