/*
 * Writes the level number into a label as "Level N" at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {

    public int level;

    public Text levelText;

    // Use this for initialization
    void Start () {
        levelText.text = "Level " + level.ToString();
    }
}
