/*
 * Handles the player's triggers in the level scenes. Touching an Enemy or SafetyCollider plays the
 * death sound, hides the player and runs GameOver. Each CubeKey updates the counter and, at
 * per-level key thresholds, removes removable platforms one second later. GameOver shows the retry
 * and menu buttons and, when no "Ad Free" pref exists and an ad is ready, shows an ad about one
 * time in four.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Collisions : MonoBehaviour {

    public int totalKeys;

    /// <summary>
    /// Key counts at which more platforms open. halfKeys removes platform 1 on levels above 5, and
    /// quarterKeys, keys1 and keys2 remove platforms 3, 4 and 5 on levels above 8.
    /// </summary>
    public int halfKeys;
    public int quarterKeys;
    public int keys1;
    public int keys2;

    public int levelNumber;

    public Text gameOverText;
    public Text pickupsCountText;

    public AudioSource deathAudio;
    public AudioSource pickUpAudio;
    public AudioSource platformRemovalAudio;
    public AudioSource backgroundMusic;

    public GameObject Player;

    public GameObject removablePlatform1;
    public GameObject removablePlatform2;
    public GameObject removablePlatform3;
    public GameObject removablePlatform4;
    public GameObject removablePlatform5;

    public GameObject menuButton;
    public GameObject retryButton;

    public bool gameOver;

    bool adFree;

    public int keyCount;

    int adNumber;
    int adSelect;

    // Use this for initialization
    void Start ()
    {
		if (PlayerPrefs.HasKey ("Ad Free"))
        {
            adFree = true;
        }

        else
        {
            adFree = false;
        }

        gameOverText.text = string.Empty;
        pickupsCountText.text = "Pick Ups: 0/" + totalKeys.ToString();

        keyCount = 0;

        menuButton.SetActive(false);
        retryButton.SetActive(false);

        gameOver = false;

        // int Random.Range excludes its upper bound, so adNumber is 1 to 4. GameOver draws
        // adSelect from the same range and shows an ad only when the two match.
        adNumber = Random.Range(1, 5);
    }

    /// <summary>
    /// Unity runs a trigger message that returns IEnumerator as a coroutine, which lets the key
    /// branch wait a second before removing a platform.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Enemy"))
        {
            deathAudio.Play();

            Player.SetActive(false);

            GameOver();
        }

        if (other.CompareTag("SafetyCollider"))
        {
            deathAudio.Play ();
            
            Player.SetActive (false);

            GameOver ();
        }

        if (other.CompareTag("CubeKey"))
        {
            keyCount = keyCount + 1;

            pickupsCountText.text = "Pick Ups: " + keyCount + "/" + totalKeys.ToString();

            pickUpAudio.Play();

            Destroy(other.gameObject);


            // On levels 1 to 5, collecting every key removes platform 1. From level 6 on it
            // removes platform 2, because platform 1 was already removed at halfKeys.
            if (keyCount == totalKeys)
            {

                if (levelNumber < 6)
                {
                    yield return new WaitForSeconds(1);

                    removablePlatform1.SetActive(false);

                    platformRemovalAudio.Play();
                }

                if (levelNumber > 5)
                {
                    yield return new WaitForSeconds(1);

                    removablePlatform2.SetActive(false);

                    platformRemovalAudio.Play();
                }
            }

            // Each matching threshold adds its own one-second wait in turn. For example, on level
            // 9 with keys1 equal to totalKeys, platform 2 goes after one second and platform 4 a
            // second later.
            if (levelNumber > 5 && keyCount == halfKeys)
            {
                yield return new WaitForSeconds(1);

                removablePlatform1.SetActive(false);

                platformRemovalAudio.Play();
            }

            if (levelNumber > 8 && keyCount == quarterKeys)
            {
                yield return new WaitForSeconds(1);

                removablePlatform3.SetActive(false);

                platformRemovalAudio.Play();
            }

            if (levelNumber > 8 && keyCount == keys1)
            {
                yield return new WaitForSeconds(1);

                removablePlatform4.SetActive(false);

                platformRemovalAudio.Play();
            }

            if (levelNumber > 8 && keyCount == keys2)
            {
                yield return new WaitForSeconds(1);

                removablePlatform5.SetActive(false);

                platformRemovalAudio.Play();
            }
        }
    }

    void Update ()
    {
        // Set every frame so the device screen does not dim during a level.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void GameOver ()
    {
        adSelect = Random.Range(1, 5);

        if (!adFree && (adSelect == adNumber) && Advertisement.IsReady())
        {
            Advertisement.Show();
        }

        gameOverText.text = "Game Over!";

        menuButton.SetActive(true);
        retryButton.SetActive(true);

        gameOver = true;
        }
    }
