/*
 * Pauses and resumes play by setting Time.timeScale to 0 or 1 and swapping the pause and resume
 * buttons. Start resets the scale to 1, so a scene loaded while paused starts running.
 */
using UnityEngine;

public class TimeScales : MonoBehaviour
{
    public GameObject pauseButton;
    public GameObject resumeButton;
    public GameObject confirmationPanel;

    void Start()
    {
        Time.timeScale = 1;
        pauseButton.SetActive(true);
        resumeButton.SetActive(false);
    }

    public void Pause()
    {
        Time.timeScale = 0;
        pauseButton.SetActive(false);
        resumeButton.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1;
        resumeButton.SetActive(false);
        pauseButton.SetActive(true);
        confirmationPanel.SetActive(false);
    }
}
