using TMPro;
using UnityEngine;

public class HighscoreText : MonoBehaviour
{
    public TMP_Text m_text;

    // Start is called before the first frame update
    void Start()
    {
        // Shown as whole seconds with an "s" suffix, e.g. "Highscore: 42s".
        m_text.text = "Highscore: " + HighScore.GetHighScore().ToString() + "s";
    }
}
