/*
 * Keeps one music object alive across scene loads: in any scene past index 0, Awake makes the
 * "Game Music" object persist if it is this one and destroys this one otherwise. Update hides the
 * object in scene 0 and clears the shared static flag in later scenes.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {

    GameObject otherSound;

	private static bool AudioBegin = false;

	private void Awake()
	{
		if (Application.loadedLevel != 0)
        {
            otherSound = GameObject.FindGameObjectWithTag("Game Music");

            if (otherSound == gameObject)
		    {
			    if (!AudioBegin)
			    {
				    DontDestroyOnLoad(gameObject);
				    AudioBegin = true;
			    }
		    }
		    else
		    {
			    Destroy (gameObject);
            }
        }
	}

    private void Update()
    {

        if (Application.loadedLevel == 0)
        {
            gameObject.SetActive(false);
        }

        if (Application.loadedLevel > 0)
        {
            gameObject.SetActive(true);

            AudioBegin = false;
        }
    }
}
