using UnityEngine;

public static class HighScore
{
    public static int GetHighScore()
    {
        // PlayerPrefs returns 0 when no highscore has been stored yet.
        return PlayerPrefs.GetInt("Highscore");
    }

    /// <summary>
    /// Compares a score against the stored scores. If the score
    /// is bigger it's overwritten with the new score.
    /// </summary>
    /// <param name="score"></param>
    /// <returns>True if new highscore is set.</returns>
    public static bool CheckHighscore(int score)
    {
        int highscore = PlayerPrefs.GetInt("Highscore");

        // Strictly greater, so a tie is not a new highscore. With nothing stored, any positive
        // score wins.
        if (score > highscore)
        {
            PlayerPrefs.SetInt("Highscore", score);
            return true; // New highscore
        }
        else
        {
            return false; // No new highscore
        }
    }
}
