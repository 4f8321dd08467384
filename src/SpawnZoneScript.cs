using UnityEngine;

public class SpawnZoneScript : MonoBehaviour {

    public GameObject spawnFloor;
    public GameObject[] floorArray;
    public int floorsToSpawn;
    public int enemiesToSpawn;

    private bool colliding;
    private bool hasEntered;
    private float spawnPointX;
    private float spawnPointY;

    public float spawnLimiterX = 10f;
    public float spawnLimiterY = 10f;



    // Start is called before the first frame update
    void Start() {
        hasEntered = false;
    }

    // Update is called once per frame
    void Update() {
        // Reset every frame so the colliding flag only suppresses duplicate trigger events within
        // one frame.
        colliding = false;
    }

    void OnTriggerEnter(Collider other) {
        // Only the player's entry triggers a spawn; other bodies are ignored.
        if (other.gameObject.tag == "Player") {

            //prevent that this block has two random spawns by checking weather the spawnPoint was already randomized from another collision event
            if (colliding) {
                return;
            }

            //this prevents spawning twice when jumping out of the spawn trigger and into it again
            if (hasEntered) {
                return;
            }
 

            // Both flags are set before spawning so re-entering the trigger never spawns a second
            // set.
            hasEntered = true;
            colliding = true;
            float tempSpawnPoint = 0;
            float standPointx = other.transform.position.x;

            //random platform spawning
            RandomizeSpawnPoints(3);

            for (int i = 0; i < floorsToSpawn; i++) {
                Debug.Log("Spawn new stuff in loop");
                // Each platform sits 10 units further on plus a random offset, e.g. stand 50, step
                // 20, offset 3 gives x 73.
                Instantiate(floorArray[Random.Range(0, floorArray.Length)], new Vector3(standPointx + tempSpawnPoint + spawnPointX, spawnPointY, 0), Quaternion.identity);
                tempSpawnPoint += 10;
                // Only y is re-randomised per platform; the x offset picked before the loop is
                // reused.
                RandomizeSpawnPoints(1);
            }

            //spawn zone
            Instantiate(spawnFloor, new Vector3(standPointx + tempSpawnPoint + spawnPointX, spawnPointY, 0), Quaternion.identity);

        }
    }

    /// <summary>
    /// 0 sets x only with the object's width as minimum, 1 sets y only, any other value sets both.
    /// </summary>
    void RandomizeSpawnPoints(int xory) {
        //random sapwn distance in an area
        if (xory == 0) {
            spawnPointX = Random.Range(gameObject.transform.localScale.x, spawnLimiterX);
        } else if (xory == 1) {
            spawnPointY = Random.Range(0, spawnLimiterY);
        } else {
            spawnPointX = Random.Range(0, spawnLimiterX);
            spawnPointY = Random.Range(0, spawnLimiterY);
        }
    }
}
