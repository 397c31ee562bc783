using UnityEngine;

/// <summary>
/// Whose turn it is, starting with a player drawn at random; only the current player's indicator
/// is shown.
/// </summary>
public class TurnSystem : MonoBehaviour
{
    public GameObject blueTurnIndicator;
    public GameObject redTurnIndicator;

    CYF.Player currentTurn;

    void Awake()
    {
        currentTurn = (CYF.Player)Random.Range(0, 2);
        showTurn();
    }

    public CYF.Player getCurrentTurn()
    {
        return currentTurn;
    }

    public void switchTurn()
    {
        currentTurn = currentTurn == CYF.Player.BLUE ? CYF.Player.RED : CYF.Player.BLUE;
        showTurn();
    }

    void showTurn()
    {
        blueTurnIndicator.SetActive(currentTurn == CYF.Player.BLUE);
        redTurnIndicator.SetActive(currentTurn == CYF.Player.RED);
    }
}
