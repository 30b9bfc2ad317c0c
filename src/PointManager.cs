/*
 * Keeps the endless score and the best score. Start loads "High Score", or zero if it is missing.
 * Each UpdateScore call adds a point and, when the new score reaches the best, raises and stores
 * the high score.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointManager : MonoBehaviour {

    int score;
    int highScore;

    public Text scoreText;
    public Text highScoreText;

    // Use this for initialization
    public void Start ()
    {
        score = 0;
        scoreText.text = "Score: " + score.ToString();

        if (PlayerPrefs.HasKey("High Score"))
        {
            highScore = PlayerPrefs.GetInt("High Score");
        }

        else
        {
            highScore = 0;
        }

        highScoreText.text = "HS: " + highScore.ToString();
	}

    public void UpdateScore()
    {
        score++;
        scoreText.text = "Score: " + score.ToString();

        if (score >= highScore)
        {
            highScore = score;
            highScoreText.text = "HS: " + highScore.ToString();

            // SetInt is called without Save, and PlayerPrefs writes to disk on a normal
            // application quit.
            PlayerPrefs.SetInt("High Score", highScore);
        }


    }
}
