/*
 * Sets up the level-select menu from PlayerPrefs. Start hides every later level button and every
 * completion badge. Keys runs every frame and enables each level's button and hides its lock when
 * a "Level N" key exists. It swaps the endless button to its unlocked form when "Ad Free" exists,
 * and when "Game Complete" exists it replaces all level buttons with completion badges. The keys
 * are written by LevelCompletion and Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtons : MonoBehaviour {

    public GameObject masterText;

    public GameObject endlessButtonLocked;
    public GameObject endlessButtonPremium;

    public GameObject premiumButton;

    /// <summary>
    /// Each level has a playable button, a locked placeholder and a completion badge. Level 1 has
    /// no locked placeholder, and Start never hides its button.
    /// </summary>
    public GameObject level1Button;
    public GameObject level1Complete;

    public GameObject level2Button;
    public GameObject level2Locked;
    public GameObject level2Complete;

    public GameObject level3Button;
    public GameObject level3Locked;
    public GameObject level3Complete;

    public GameObject level4Button;
    public GameObject level4Locked;
    public GameObject level4Complete;

    public GameObject level5Button;
    public GameObject level5Locked;
    public GameObject level5Complete;

    public GameObject level6Button;
    public GameObject level6Locked;
    public GameObject level6Complete;

    public GameObject level7Button;
    public GameObject level7Locked;
    public GameObject level7Complete;

    public GameObject level8Button;
    public GameObject level8Locked;
    public GameObject level8Complete;

    public GameObject level9Button;
    public GameObject level9Locked;
    public GameObject level9Complete;

    public GameObject level10Button;
    public GameObject level10Locked;
    public GameObject level10Complete;

    // Use this for initialization
    void Start ()
    {
        // Start resets the menu to a fresh state, and Keys then turns on whatever the stored prefs
        // unlock on the first Update.
        masterText.SetActive(false);

        premiumButton.SetActive(true);

        endlessButtonLocked.SetActive(true);
        endlessButtonPremium.SetActive(false);

        level2Button.SetActive(false);
        level3Button.SetActive(false);
        level4Button.SetActive(false);
        level5Button.SetActive(false);
        level6Button.SetActive(false);
        level7Button.SetActive(false);
        level8Button.SetActive(false);
        level9Button.SetActive(false);
        level10Button.SetActive(false);

        level1Complete.SetActive(false);
        level2Complete.SetActive(false);
        level3Complete.SetActive(false);
        level4Complete.SetActive(false);
        level5Complete.SetActive(false);
        level6Complete.SetActive(false);
        level7Complete.SetActive(false);
        level8Complete.SetActive(false);
        level9Complete.SetActive(false);
        level10Complete.SetActive(false);

        // "New Game" is written only while "Level 2" has never been saved, which means before
        // level 1 is first completed. After that, Start returns early here.
        if (PlayerPrefs.HasKey("Level 2"))
        {
            return;
        }

        PlayerPrefs.SetInt ("New Game", 0);

        PlayerPrefs.Save ();
	}

    /// <summary>
    /// Polling every frame picks up prefs written while the menu is open, such as an "Ad Free"
    /// purchase finishing, without a scene reload.
    /// </summary>
    void Update()
    {
        Keys();
    }

	void Keys ()
    {
        // Keys never shows a locked placeholder or the premium button again, so an unlocked state
        // stays for the life of the scene even if its key is later deleted.
        if (PlayerPrefs.HasKey ("Ad Free"))
        {
            endlessButtonLocked.SetActive(false);
            endlessButtonPremium.SetActive(true);
            premiumButton.SetActive(false);
        }

        // Every level follows the same pattern. Its "Level N" key, saved by LevelCompletion when
        // level N-1 is finished, shows the level's button and hides its lock.
        if (PlayerPrefs.HasKey("Level 2"))
        {
                level2Button.SetActive(true);
                level2Locked.SetActive(false);
        }

        if (PlayerPrefs.HasKey("Level 3"))
            {
                level3Button.SetActive(true);
                level3Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 4"))
            {
                level4Button.SetActive(true);
                level4Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 5"))
            {
                level5Button.SetActive(true);
                level5Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 6"))
            {
                level6Button.SetActive(true);
                level6Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 7"))
            {
                level7Button.SetActive(true);
                level7Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 8"))
            {
                level8Button.SetActive(true);
                level8Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 9"))
            {
                level9Button.SetActive(true);
                level9Locked.SetActive(false);
            }

        if (PlayerPrefs.HasKey("Level 10"))
            {
                level10Button.SetActive(true);
                level10Locked.SetActive(false);
            }

        // This runs after the per-level unlocks in the same call. In the finished state, the
        // buttons those blocks enabled are hidden again on every frame, and the master text and
        // every badge show instead.
        if (PlayerPrefs.HasKey("Game Complete"))
        {
            masterText.SetActive(true);

            level1Button.SetActive(false);
            level2Button.SetActive(false);
            level3Button.SetActive(false);
            level4Button.SetActive(false);
            level5Button.SetActive(false);
            level6Button.SetActive(false);
            level7Button.SetActive(false);
            level8Button.SetActive(false);
            level9Button.SetActive(false);
            level10Button.SetActive(false);

            level1Complete.SetActive(true);
            level2Complete.SetActive(true);
            level3Complete.SetActive(true);
            level4Complete.SetActive(true);
            level5Complete.SetActive(true);
            level6Complete.SetActive(true);
            level7Complete.SetActive(true);
            level8Complete.SetActive(true);
            level9Complete.SetActive(true);
            level10Complete.SetActive(true);
        }
    }
}
