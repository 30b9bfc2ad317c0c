/*
 * Stores a low or high graphics choice as PlayerPrefs keys and applies quality level 2 or 6. Each
 * setter deletes the other key, so a later start sees only one choice.
 */
using UnityEngine;

public class GameQuality : MonoBehaviour {

	public GameObject lowQualityB;
	public GameObject highQualityB;

	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.HasKey ("Quality Low")) 
		{
			QualitySettings.SetQualityLevel(2);
		}

		// Checked after the low key, so if both keys exist, level 6 wins.
		if (PlayerPrefs.HasKey ("Quality High")) 
		{
			QualitySettings.SetQualityLevel(6);
		}

		// A "New Game" key forces high quality, overriding any stored low choice.
		if (PlayerPrefs.HasKey ("New Game")) 
		{
			HighQuality ();
		}
	}

	
	public void LowQuality()
	{
		PlayerPrefs.SetInt ("Quality Low", 1);

		if (PlayerPrefs.HasKey ("Quality High")) 
		{
			PlayerPrefs.DeleteKey ("Quality High");
			PlayerPrefs.Save ();
		}

		QualitySettings.SetQualityLevel(2);
	}

	public void HighQuality()
	{
		PlayerPrefs.SetInt ("Quality High", 3);

		if (PlayerPrefs.HasKey ("Quality Low")) 
		{
			PlayerPrefs.DeleteKey ("Quality Low");
			PlayerPrefs.Save ();
		}

		QualitySettings.SetQualityLevel(6);
	}
}
