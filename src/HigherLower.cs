/*
 * Runs a two-player higher-or-lower card game. The current player presses higher or lower, a card
 * is drawn, moved to the centre and flipped, and after a fixed wait it is compared with the
 * previous card. A correct guess scores and keeps the turn, a wrong one switches it, and an equal
 * card only clears the selection. The chosen button stays selected until its blink ends, which
 * blocks repeat presses while a card is in play. Once the deck is empty the higher score wins, or
 * NONE on a tie.
 */
using UnityEngine;
using UnityEngine.UI;

public class HigherLower : CYFGame
{
    public const float cardMoveTime = 0.4f;
    /// <summary>
    /// 0.4 + 0.3 = 0.7 s, and together with cardFlipTime this sets the 1.4 s delay before
    /// CheckCard.
    /// </summary>
    public const float waitBeforeCardFlipTime = cardMoveTime + 0.3f;
    public const float cardFlipTime = 0.7f;

    public Deck deck;
    private int currentCardValue;
    public HLButton blueLowerButton;
    public HLButton blueHigherButton;
    public HLButton redLowerButton;
    public HLButton redHigherButton;
    /// <summary>
    /// The first drawn card is compared against this value, and after each check it becomes the
    /// card just drawn.
    /// </summary>
    private int prevCardValue = 7;

    public Text sourceDeckCounter;
    
    void Start() {
        scoreSystem.setMaxScore(0);
        blueLowerButton.SetOnClickListener(OnBlueLower);
        blueHigherButton.SetOnClickListener(OnBlueHigher);
        redLowerButton.SetOnClickListener(OnRedLower);
        redHigherButton.SetOnClickListener(OnRedHigher);

        sourceDeckCounter.text = deck.Count().ToString();
    }

    private void OnBlueLower()
    {
        // Each handler ignores presses outside play, presses from the player whose turn it is not,
        // and presses made while either of that player's buttons is still selected from a pending
        // guess.
        if (!IsIngame ())
            return;
        if(turnSystem.getCurrentTurn() != CYF.Player.BLUE)
            return;
        if (blueLowerButton.IsSelected () || blueHigherButton.IsSelected ())
            return;

        blueLowerButton.Select();
        NextCard();
    }

    private void OnBlueHigher()
    {
        if (!IsIngame ())
            return;
        if(turnSystem.getCurrentTurn() != CYF.Player.BLUE)
            return;
        if (blueLowerButton.IsSelected () || blueHigherButton.IsSelected ())
            return;

        blueHigherButton.Select();
        NextCard();
    }

    private void OnRedLower()
    {
        if (!IsIngame ())
            return;
        if(turnSystem.getCurrentTurn() != CYF.Player.RED)
            return;
        if (redLowerButton.IsSelected () || redHigherButton.IsSelected ())
            return;

        redLowerButton.Select();
        NextCard();
    }

    private void OnRedHigher()
    {
        if (!IsIngame ())
            return;
        if(turnSystem.getCurrentTurn() != CYF.Player.RED)
            return;
        if (redLowerButton.IsSelected () || redHigherButton.IsSelected ())
            return;

        redHigherButton.Select();
        NextCard();
    }

    private void NextCard()
    {
        // With no cards left, nothing is drawn and CheckCard is not scheduled.
        if (deck.Count() == 0)
            return;

        DeckCard c = deck.Pop();
        currentCardValue = c.GetValue();
        sourceDeckCounter.text = deck.Count().ToString();

        // Puts the card last among its siblings so the UI draws it above the others.
        c.transform.SetAsLastSibling();
        c.Flip();

        jjAction.AddAction(c.gameObject, jjAction.MoveTo(Vector3.zero, cardMoveTime, jjAction.EaseType.Pow2, false));
        jjAction.AddAction(c.gameObject, jjAction.ScaleTo(new Vector3(1.3f, 1.3f, 1f), cardMoveTime, jjAction.EaseType.Pow2));
        // CheckCard runs on this object after 0.7 + 0.7 = 1.4 s, once the card has moved and
        // scaled over 0.4 s.
        jjAction.AddAction(gameObject, jjAction.Wait(waitBeforeCardFlipTime + cardFlipTime).setOnComplete(CheckCard));
    }

    private void CheckCard()
    {
        // A tie is neither higher nor lower, so the pending button is released at once with no
        // score, sound or turn change.
        if (currentCardValue == prevCardValue)
        {
            // Values are equal, select back
            if (blueLowerButton.IsSelected())
                blueLowerButton.Deselect();
            else if (blueHigherButton.IsSelected())
                blueHigherButton.Deselect();
            else if (redLowerButton.IsSelected())
                redLowerButton.Deselect();
            else if (redHigherButton.IsSelected())
                redHigherButton.Deselect();
        }
        else if(turnSystem.getCurrentTurn() == CYF.Player.BLUE)
        {
            // For example, with a previous card of 7 and lower selected, a drawn 4 gives 4 < 7, so
            // blue scores and keeps the turn; a drawn 9 would blink wrong and pass the turn to
            // red.
            if (blueLowerButton.IsSelected())
            {
                if(currentCardValue < prevCardValue)
                {

                    // Deselect happens only when the blink finishes, so blue can press again only
                    // after that.
                    blueLowerButton.BlinkCorrect();
                    scoreSystem.incrementBlueScore();
                    AudioManager.playSoundS("correct");
                }
                else
                {
                    blueLowerButton.BlinkWrong();
                    turnSystem.switchTurn();
                    AudioManager.playSoundS("wrong");
                }
            }
            else if (blueHigherButton.IsSelected())
            {
                if(currentCardValue > prevCardValue)
                {
                    blueHigherButton.BlinkCorrect();
                    scoreSystem.incrementBlueScore();
                    AudioManager.playSoundS("correct");
                }
                else
                {
                    blueHigherButton.BlinkWrong();
                    turnSystem.switchTurn();
                    AudioManager.playSoundS("wrong");
                }
            }
        }
        else
        {
            if (redLowerButton.IsSelected())
            {
                if (currentCardValue < prevCardValue)
                {

                    redLowerButton.BlinkCorrect();
                    scoreSystem.incrementRedScore();
                    AudioManager.playSoundS("correct");
                }
                else
                {
                    redLowerButton.BlinkWrong();
                    turnSystem.switchTurn();
                    AudioManager.playSoundS("wrong");
                }
            }
            else if (redHigherButton.IsSelected())
            {
                if (currentCardValue > prevCardValue)
                {
                    redHigherButton.BlinkCorrect();
                    scoreSystem.incrementRedScore();
                    AudioManager.playSoundS("correct");
                }
                else
                {
                    redHigherButton.BlinkWrong();
                    turnSystem.switchTurn();
                    AudioManager.playSoundS("wrong");
                }
            }
        }

        // This is checked after scoring, so the last card's point counts toward the winner.
        if (deck.Count() <= 0) // No more cards
        {
            if (scoreSystem.getBlueScore() > scoreSystem.getRedScore())
                Win(CYF.Player.BLUE, 2f);
            else if (scoreSystem.getBlueScore() < scoreSystem.getRedScore())
                Win(CYF.Player.RED, 2f);
            else
                Win(CYF.Player.NONE, 2f);
        }

        // Updated last so that every comparison above uses the card before this one.
        prevCardValue = currentCardValue;

    }
}
