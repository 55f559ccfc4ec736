/*
 * Holds the running score as a singleton: the first instance to wake becomes Instance, later ones
 * destroy their object, and AddScore refreshes the text.
 */
using UnityEngine;
using TMPro;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    public int score { get; private set; }
    public TMP_Text scoreText;

    private void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void AddScore(int points)
    {
        score += points;
        scoreText.text = score.ToString();
    }
}
