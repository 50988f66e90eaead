using UnityEngine;
using UnityEngine.Events;

public class cEnemySpawner : MonoBehaviour
{
    [SerializeField]
    GameObject enemyPrefab;
    [SerializeField]
    Transform parent;
    [SerializeField]
    float spawnInterval = 2f;
    [SerializeField, Range (0f,1f)]
    float randomize = 0.25f;
    [SerializeField]
    int maxCount = 10;

    int currentCount = 0;
    float curentTime = 0f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spawning continues while the count is below maxCount, so a maxCount of 10 allows 10
        // spawns.
        if (Time.time - curentTime > spawnInterval && maxCount > currentCount)
        {
            curentTime = Time.time;
            Instantiate(enemyPrefab, transform.position, transform.rotation, parent);
            ++currentCount;
            RandomizeTime();
        }
    }

    void RandomizeTime()
    {
        // Each call grows the interval by up to the randomize fraction. For example, 2 with 0.25
        // becomes 2 to 2.5.
        spawnInterval = spawnInterval + Random.Range(0f, spawnInterval * randomize);
    }

}
