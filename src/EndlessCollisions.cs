/*
 * Applies the endless mode's rules to the player. Keys picked up on the current platform are
 * counted. Leaving a Platform trigger with exactly totalPlatKeys keys destroys that platform, has
 * PlatformManager build another, scores a point and raises the target by one. Leaving with fewer
 * keys, or touching an Enemy or SafetyCollider, ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessCollisions : MonoBehaviour {

	public PlatformManager platformManager;

    public PointManager score;

    int keyCount;
    int totalPlatKeys;

	public Text gameOverText;

    public GameObject menuButton;
    public GameObject retryButton;

    public GameObject removablePlatform;

    public Collider removablePlatformCollider;

	public AudioSource pickUpAudio;
	public AudioSource deathAudio;
    public AudioSource platformRemovalAudio;



    // Use this for initialization
    public void Start () 
	{
        keyCount = 0;
        // Starts at 2, the key count PlatformManager gives its first platform. Each cleared
        // platform raises it by one, as PlatformManager raises its key count once per platform
        // built.
        totalPlatKeys = 2;
        gameOverText.text = string.Empty;

        menuButton.SetActive(false);
        retryButton.SetActive(false);
    }

    public void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag("CubeKey"))
        {
            keyCount++;
            Destroy(other.gameObject);
            pickUpAudio.Play();
        }

        else if (other.CompareTag("SafetyCollider"))
        {
            GameOver();
        }

        else if (other.CompareTag("Enemy"))
        {
            GameOver();
        }
    }

    public void OnTriggerStay(Collider other)
    {
        // A removable platform is destroyed while the player stays inside it, but only once every
        // key for the current platform is held.
        if (other.CompareTag("RemovablePlatform") && keyCount == totalPlatKeys)
        {
            Destroy(other.gameObject);
        }
    }

    public void OnTriggerExit (Collider other)
    {

        if (other.CompareTag ("Platform"))
        {
            if (keyCount == totalPlatKeys)
            {
                Destroy(other.gameObject);
                platformManager.PlatformGenerator();
                score.UpdateScore();
                keyCount = 0;
                totalPlatKeys++;
            }

            else
            {
                GameOver();
		    }
    	}
	}

	public void GameOver ()
    {
        deathAudio.Play ();

		gameOverText.text = "Game Over!";

        menuButton.SetActive(true);
		retryButton.SetActive(true);

		// Destroying this object stops all further trigger handling once the game is over.
		Destroy(gameObject);
		}
	}
