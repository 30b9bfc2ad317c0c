/*
 * Spawns copies of enemy1 at random points inside this object's local cube from -0.5 to 0.5 on
 * each axis. The inclusive loop makes platformDifficulty + 1 copies, so two after Start.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

    int platformDifficulty;

    public GameObject enemy1;

	// Use this for initialization
	void Start ()
    {
        platformDifficulty = 1;
	}

	public void EnemyGenerator ()
    {

        for (int i = 0; i <= platformDifficulty; i++)
        {

            Vector3 pos = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

            pos = transform.TransformPoint(pos * .5f);

            Instantiate(enemy1, pos, transform.rotation);
        }
    }
}
