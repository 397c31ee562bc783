using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both players' scores, shown in their own texts, and the game's max score. It decides nothing:
/// each game compares against the max itself.
/// </summary>
public class ScoreSystem : MonoBehaviour
{
    public Text blueScoreText;
    public Text redScoreText;

    int blueScore;
    int redScore;
    int maxScore;

    void Awake()
    {
        showScores();
    }

    public void setMaxScore(int maxScore)
    {
        this.maxScore = maxScore;
    }

    public int getMaxScore()
    {
        return maxScore;
    }

    public void incrementBlueScore()
    {
        blueScore++;
        showScores();
    }

    public void incrementRedScore()
    {
        redScore++;
        showScores();
    }

    public void incrementScore(CYF.Player player)
    {
        if (player == CYF.Player.BLUE)
            incrementBlueScore();
        else if (player == CYF.Player.RED)
            incrementRedScore();
    }

    public int getBlueScore()
    {
        return blueScore;
    }

    public int getRedScore()
    {
        return redScore;
    }

    void showScores()
    {
        blueScoreText.text = blueScore.ToString();
        redScoreText.text = redScore.ToString();
    }
}
