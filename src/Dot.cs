/*
 * One dot of a dots-and-boxes grid, owning the line to its right and the line below it. i is the
 * row and j the column, so the right line joins (i, j) to (i, j+1) and the bottom line joins (i,
 * j) to (i+1, j). The box with top-left dot (i, j) closes when four lines are drawn: that dot's
 * right and bottom lines, the right line of (i+1, j) and the bottom line of (i, j+1). Clicking a
 * line draws it, checks the one or two boxes it borders, scores any that close, and passes the
 * turn only if none closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour {
    public Button right;
    public Button bottom;
    public Image completedSquare;
    public Sprite filledLineSprite;

    public int i;
    public int j;

    public bool rightClicked;
    public bool bottomClicked;
    public bool squareCompleted;

	void Start() {
        right.onClick.AddListener(onRightClicked);
        bottom.onClick.AddListener(onBottomClicked);

        rightClicked = false;
        bottomClicked = false;
        squareCompleted = false;
    }

    void onRightClicked() {
        if (!DAB.instance.IsIngame())
            return;

        // Drawn lines ignore further clicks, so no line can score twice.
        if (rightClicked)
            return;

        AudioManager.playSoundS("buttonclick");

        rightClicked = true;
        right.GetComponent<Image>().sprite = filledLineSprite;

        // This right line is the top edge of box (i, j) and the bottom edge of box (i-1, j). Each
        // box is checked through its other three lines, and valid keeps every index inside the
        // grid.
        bool complete = false;
        if (bottomClicked && valid(i+1, j) && DAB.instance.dots[i+1, j].rightClicked &&
                             valid(i, j+1) && DAB.instance.dots[i, j+1].bottomClicked) {
            complete = true;
        }
        
        bool completePrev = false;
        if (valid(i-1, j) && DAB.instance.dots[i-1, j].bottomClicked  && DAB.instance.dots[i-1, j].rightClicked &&
            valid(i-1, j+1) && DAB.instance.dots[i-1, j+1].bottomClicked) {
            completePrev = true;
        }

        if(complete) {
            completeSquare(DAB.instance.turnSystem.getCurrentTurn());
        }
        if(completePrev) {
            DAB.instance.dots[i-1, j].completeSquare(DAB.instance.turnSystem.getCurrentTurn());
        }

        // A line that closes one or two boxes keeps the turn. For example, a line between two
        // three-sided boxes scores 2 and the same player moves again.
        if(!(complete || completePrev)) {
            DAB.instance.turnSystem.switchTurn();
        }
    }

    void onBottomClicked() {
        if (!DAB.instance.IsIngame())
            return;

        if (bottomClicked)
            return;
        
        AudioManager.playSoundS("buttonclick");

        bottomClicked = true;
        bottom.GetComponent<Image>().sprite = filledLineSprite;
        
        // This bottom line is the right edge of box (i, j-1), checked here, and the left edge of
        // box (i, j), checked next.
        bool complete = false;
        if (valid(i, j-1) && DAB.instance.dots[i, j-1].bottomClicked  && DAB.instance.dots[i, j-1].rightClicked &&
            valid(i+1, j-1) && DAB.instance.dots[i+1, j-1].rightClicked) {
            complete = true;
        }

        bool completePrev = false;
        if (rightClicked && valid(i, j+1) && DAB.instance.dots[i, j+1].bottomClicked &&
            valid(i+1, j) && DAB.instance.dots[i+1, j].rightClicked ) {
            completePrev = true;
        }

        if(completePrev) {
            completeSquare(DAB.instance.turnSystem.getCurrentTurn());
        }
        if(complete) {
            DAB.instance.dots[i,j-1].completeSquare(DAB.instance.turnSystem.getCurrentTurn());
        }

        if(!(complete || completePrev)) {
            DAB.instance.turnSystem.switchTurn();
        }
    }

    /// <summary>
    /// The grid is DAB.TABLE_SIZE dots square.
    /// </summary>
    private bool valid(int i, int j) {
        // A box needs valid(i+1, j) and valid(i, j+1), so only dots up to index TABLE_SIZE-2 start
        // one: (TABLE_SIZE-1)² boxes, 16 for a size of 5.
        if(i>=0 && i<DAB.TABLE_SIZE && j>=0 && j<DAB.TABLE_SIZE)
            return true;
        
        return false;
    }

    public void completeSquare(CYF.Player player) {
        // Colours the box at once (duration 0) and credits the given player.
        squareCompleted = true;

        if (player == CYF.Player.BLUE) {
            jjAction.Add(completedSquare.gameObject, jjAction.ColorToImage(CYF.BlueColor, 0, jjAction.EaseType.Linear));
            DAB.instance.scoreSystem.incrementBlueScore();
        }
        else if (player == CYF.Player.RED){
            jjAction.Add(completedSquare.gameObject, jjAction.ColorToImage(CYF.RedColor, 0, jjAction.EaseType.Linear));
            DAB.instance.scoreSystem.incrementRedScore();
        }

        // The max score works as a countdown of boxes still open. At zero the higher score wins,
        // and equal scores end with Player.NONE.
        DAB.instance.scoreSystem.setMaxScore(DAB.instance.scoreSystem.getMaxScore() - 1);
        if(DAB.instance.scoreSystem.getMaxScore() == 0) {
            if(DAB.instance.scoreSystem.getBlueScore() > DAB.instance.scoreSystem.getRedScore()) {
                DAB.instance.Win(CYF.Player.BLUE, 2);
            }
            else if(DAB.instance.scoreSystem.getRedScore() > DAB.instance.scoreSystem.getBlueScore()){
                DAB.instance.Win(CYF.Player.RED, 2);
            }
            else {
                DAB.instance.Win(CYF.Player.NONE, 2);
            }
        }

        AudioManager.playSoundS("correct");
    }
}
