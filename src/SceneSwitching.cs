/*
 * Handles menu and in-game buttons: loading scenes by build index, pausing behind a confirmation
 * panel, switching between the main and no-ads windows, and showing an ad before some level loads.
 * The "Ad Free" PlayerPrefs key, checked at start and every frame, suppresses those ads and hides
 * the no-ads button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class SceneSwitching : MonoBehaviour
{

	public AudioSource uiAudio;
	public AudioSource levelStartAudio;
	public AudioSource lockedButtonAudio;
	public int levelNumber;
	public GameObject confirmationPanel;
	public GameObject noAdsWindow;
	public GameObject mainWindow;
	public GameObject noAdsButton;
	public GameObject purchaseButton;
	public GameObject menuButton;
	public GameObject pauseButton;
	public Text levelCompleteText;
	public Text gameOverText;
	public Text loadingText;

	/// <summary>
	/// Build index used by NextLevel. It is set in Start to levelNumber + 1, so levelNumber 3 leads
	/// to index 4.
	/// </summary>
	private int nextLevel;
	private bool adFree;



	// Use this for initialization
	void Start ()
	{
		noAdsWindow.SetActive (false);
		confirmationPanel.SetActive (false);

		// timeScale is global and persists across scene loads, so it is reset here after leaving a
		// paused scene.
		Time.timeScale = 1;

		nextLevel = levelNumber + 1;
		loadingText.text = string.Empty;
		noAdsWindow.SetActive (false);

		if(PlayerPrefs.HasKey("Ad Free")) //The ads have been removed
		{
			adFree = true;
			noAdsButton.SetActive(false);
		}
		else
		{
			adFree = false;
		}
		
	}

	void Update ()
	{
		// Polled each frame, so a key written while this scene is open takes effect without a
		// reload.
		if(PlayerPrefs.HasKey("Ad Free")) //Check for the ads being removed
		{
			adFree = true;
			noAdsButton.SetActive(false);
		}
	}

	public void Menu()
	{
		uiAudio.Play();
		Application.LoadLevel (0);
	}

	public void MenuFromGame()
	{
		// Compares the shown label text, so these strings must match the labels exactly. Once
		// either label is shown, the panel is not offered.
		if(levelCompleteText.text == "Level Complete!" || gameOverText.text == "Game Over!") //The level is completed, so don't show the confirmation panel
		{
			return;
		}

		confirmationPanel.SetActive(true);
		// A zero time scale stops the enemy movers until Continue sets it back to 1.
		Time.timeScale = 0;
	}

	public void Continue()
	{
		confirmationPanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void Retry()
	{
		// Reloads the current scene by its index.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void HowToPlay()
	{
		uiAudio.Play ();
		// HowToPlay, Credits and Options load indices 11, 12 and 13, Endless loads 14, and Level1
		// to Level10 load 1 to 10.
		Application.LoadLevel (11);
	}

	public void Credits()
	{
		uiAudio.Play ();
		Application.LoadLevel (12);
	}

	public void Options()
	{
		Application.LoadLevel (13);
	}

	public void Exit()
	{
		Application.Quit ();
	}

	public void NoAdsWindow()
	{
		mainWindow.SetActive (false);
		noAdsWindow.SetActive (true);
	}

	public void AdsGone()
	{
		// Deletes every PlayerPrefs key, so the quality choice and "Ad Free" key are removed as
		// well.
		PlayerPrefs.DeleteAll ();
	}

	public void MainWindow()
	{
		mainWindow.SetActive (true);
		noAdsWindow.SetActive (false);
	}

	public void NextLevel()
	{
		Application.LoadLevel (nextLevel);
	}

	public void LockedButton()
	{
		lockedButtonAudio.Play ();
	}

	public void Level1()
	{
		loadingText.text = "Loading...";
		Application.LoadLevel (1);
		levelStartAudio.Play ();
	}

	public void Level2()
	{
		loadingText.text = "Loading...";
		Application.LoadLevel (2);
		levelStartAudio.Play ();
	}

	public void Level3()
	{
		// An ad is shown only when ads are not removed and one is ready; otherwise the level loads
		// at once. Level1, Level2 and Endless never show one.
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (3);
		levelStartAudio.Play ();
	}

	public void Level4()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		Application.LoadLevel (4);
		levelStartAudio.Play ();
	}

	public void Level5()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (5);
		levelStartAudio.Play ();
	}

	public void Level6()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		Application.LoadLevel (6);
		levelStartAudio.Play ();
	}

	public void Level7()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (7);
		levelStartAudio.Play ();
	}

	public void Level8()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (8);
		levelStartAudio.Play ();
	}

	public void Level9()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (9);
		levelStartAudio.Play ();
	}

	public void Level10()
	{
		if(adFree == false)
		{
			if(Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}

		loadingText.text = "Loading...";
		Application.LoadLevel (10);
		levelStartAudio.Play ();
	}

	public void Endless()
	{
		loadingText.text = "Loading...";
		Application.LoadLevel (14);
		levelStartAudio.Play ();
	}
}
