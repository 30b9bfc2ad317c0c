/*
 * Detects the player leaving the finish trigger, destroys the player and shows the completion UI.
 * It then saves a "Level N" pref that unlocks the next level in the menu. For levels below 10,
 * LevelComplete and LevelComplete8 both run and split on whether levelNumber is 8. Level 10 calls
 * GameComplete and sets the "Game Complete" pref instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletion : MonoBehaviour
{
    public Text levelCompleteText;

    public GameObject menuButton;
    public GameObject nextLevelButton;

    public bool levelComplete;

    public int levelNumber;

    public AudioSource levelCompleteAudio;

    // Use this for initialization
    void Start ()
    {
        levelCompleteText.text = string.Empty;

        menuButton.SetActive(false);
        nextLevelButton.SetActive(false);

        levelComplete = false;
    }

    void OnTriggerExit (Collider other)
    {
        if (other.gameObject.CompareTag ("Player"))
        { 
            Destroy(other.gameObject);

            // Both methods are called, but their level-8 checks mean exactly one of them acts.
            if (levelNumber < 10)
            {
                LevelComplete();
                LevelComplete8();
            }

            if (levelNumber == 10)
            {
                GameComplete();
            }
        }
    }

    public void LevelComplete ()
    {
        if (levelNumber != 8)
        {
            levelCompleteAudio.Play();

            levelCompleteText.text = "Level Complete!";

            menuButton.SetActive(true);
            nextLevelButton.SetActive(true);

            levelComplete = true;

            // MenuButtons checks these keys with HasKey only, so the stored value just repeats the
            // level number. There is no level-8 branch here because LevelComplete8 saves "Level
            // 9".
            if (levelNumber == 1)
            {
                PlayerPrefs.SetInt("Level 2", 2);

                PlayerPrefs.Save();
            }

            if (levelNumber == 2)
            {
                PlayerPrefs.SetInt("Level 3", 3);

                PlayerPrefs.Save();
            }

            if (levelNumber == 3)
            {
                PlayerPrefs.SetInt("Level 4", 4);

                PlayerPrefs.Save();
            }

            if (levelNumber == 4)
            {
                PlayerPrefs.SetInt("Level 5", 5);

                PlayerPrefs.Save();
            }

            if (levelNumber == 5)
            {
                PlayerPrefs.SetInt("Level 6", 6);

                PlayerPrefs.Save();
            }

            if (levelNumber == 6)
            {
                PlayerPrefs.SetInt("Level 7", 7);

                PlayerPrefs.Save();
            }

            if (levelNumber == 7)
            {
                PlayerPrefs.SetInt("Level 8", 8);

                PlayerPrefs.Save();
            }

            if (levelNumber == 9)
            {
                PlayerPrefs.SetInt("Level 10", 10);

                PlayerPrefs.Save();
            }
        }
    }

    public void LevelComplete8 ()
    {
        if (levelNumber == 8)
        {
            levelCompleteAudio.Play();

            levelCompleteText.text = "Level Complete!";

            // Only the menu button is shown here, with no next-level button, unlike LevelComplete.
            menuButton.SetActive(true);

            levelComplete = true;

            PlayerPrefs.SetInt("Level 9", 9);

            PlayerPrefs.Save();
        }
    }

    public void GameComplete ()
    {
        levelCompleteAudio.Play();

        levelCompleteText.text = "Game Complete!!!!!!";

        menuButton.SetActive(true);

        // Once this key exists, MenuButtons shows every level as complete.
        PlayerPrefs.SetInt("Game Complete", 11);

        PlayerPrefs.Save();
    }
}
