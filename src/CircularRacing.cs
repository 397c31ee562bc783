/*
 * Runs a button-mashing race: each press of a side's button rotates that side's parent by a fixed
 * angle and counts a step, and the first side to reach TotalStepsAroundTrack steps wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircularRacing : CYFGame
{
    public Button BlueRunButton;
    public Button RedRunButton;
    public Transform BlueRotatingParent;
    public Transform RedRotatingParent;
    public int TotalStepsAroundTrack = 90;
    private int BlueSteps = 0;
    private int RedSteps = 0;
    private float angleChangePerStep;

    protected override void onAwake()
    {
        BlueRunButton.onClick.AddListener(RunBlue);
        RedRunButton.onClick.AddListener(RunRed);
    }

    void Start()
    {
        float arcAngle = -334;
        // The track spans -334 degrees, so with 90 steps each press turns about -3.71 degrees and
        // the 90th press ends at -334.
        angleChangePerStep = arcAngle / TotalStepsAroundTrack;
    }

    void RunBlue()
    {
        if (!IsIngame())
        {
            return;
        }

        // Presses outside play are ignored; the win check runs after the step is counted.
        BlueRotatingParent.Rotate(0, 0, angleChangePerStep);
                
        // Check Win Condition
        BlueSteps++;
        // The winning press plays both the win sound and the click sound.
        if (BlueSteps >= TotalStepsAroundTrack)
        {
            Win(CYF.Player.BLUE, 2f);
            AudioManager.playSoundS("correct");
        }
        AudioManager.playSoundS("buttonclick");
    }

    void RunRed()
    {
        if (!IsIngame())
        {
            return;
        }

        RedRotatingParent.Rotate(0, 0, angleChangePerStep);
        
        // Check Win Condition
        RedSteps++;
        if (RedSteps >= TotalStepsAroundTrack)
        {
            Win(CYF.Player.RED, 2f);
            AudioManager.playSoundS("correct");
        }
        AudioManager.playSoundS("buttonclick");
    }
    
    
    
}
