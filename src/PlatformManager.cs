/*
 * Builds the endless mode's chain of platforms. Start makes three platforms and places the player
 * and camera. Each PlatformGenerator call puts a new platform 20 units lower and 67 units further
 * ahead than the last, with random enemies and key pickups parented to it. Every call adds one to
 * both the enemy count and the key count, so platforms carry 2, 3, 4 and more of each.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour {

    int platformCount;
    int platformDifficulty;
    int totalPlatKeys;

    Vector3 currentPlatformPos;
    Vector3 newPlatformPos;

    public GameObject platform;

    GameObject enemy;
    public GameObject[] enemies;

    public GameObject pickUps;

    public GameObject player;
    public GameObject camera;

    // Use this for initialization
    void Start ()
    {

        platformCount = 1;
        platformDifficulty = 2;
        totalPlatKeys = 2;
        pickUps.SetActive(true);

        currentPlatformPos = Vector3.zero;
        newPlatformPos = Vector3.zero;

		for (int i = 1; i <= 3; i++)
        {
            PlatformGenerator ();
        }

        player.transform.position = new Vector3(2.5f, -20f, 42f);
        camera.transform.position = new Vector3(2.5f, 4.75f, 18.35f);
    }

    public void PlatformGenerator ()
    {
        // The offset is taken from currentPlatformPos, which is updated inside the enemy loop. For
        // example, the first platform lands at (0, -20, 67) and the second at (0, -40, 134).
        newPlatformPos = currentPlatformPos + new Vector3(0, -20, 67);

        GameObject newPlatform = Instantiate (platform, newPlatformPos, Quaternion.Euler(0, -90, 0));

        for (int j = 1; j <= platformDifficulty; j++)
        {

            enemy = enemies[Random.Range(0, enemies.Length)];

            Vector3 enemyPosition = new Vector3(Random.Range(-17f, 40f), -2.2f, Random.Range(-6f, 1f));

            transform.parent = newPlatform.transform;

            GameObject enemySpawns = Instantiate(enemy, newPlatform.transform, false);
            enemySpawns.transform.localPosition = enemyPosition;

            currentPlatformPos = newPlatformPos;
        }

        for (int k = 1; k <= totalPlatKeys; k++)
        {

            Vector3 pickUpPosition = new Vector3(Random.Range(-17f, 40f), -2.2f, Random.Range(-6f, 1f));

            transform.parent = newPlatform.transform;

            // Pickups are created with worldPositionStays false and then given a local position,
            // so their random spot is relative to the platform's rotated frame. Enemies are placed
            // the same way.
            GameObject keys = Instantiate(pickUps, newPlatform.transform, false);
            keys.transform.localPosition = pickUpPosition;
        }

        totalPlatKeys++;

        platformDifficulty++;
    }
}
