/*
 * Runs a turn-based slapping game between a red hand and a blue hand. AttackTurn decides which
 * Hand attacks and which dodges. The attack and dodge buttons, or the Q and E keys, start
 * coroutines that slide a hand, and when a slide finishes the outcome is read from the other
 * hand's state. A hit scores for the attacker, missed attacks and scored points pass the turn, and
 * three needless dodges in one turn give a point to the opponent. InputEnabled and the hands'
 * states keep moves from overlapping, and ResetHands is the one place that returns both hands to
 * Idle and re-enables input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyf
{
    namespace RedHands
    {
        [RequireComponent(typeof(ScreenShake))]
        public class RedHands : CYFGame
        {
			/// <summary>
			/// Points needed to win; SwitchAttackTurnOrWin compares each score to it with ==.
			/// </summary>
			public int MaxScore = 5;

            public Transform ButtonsContainer;

            public Button AttackButton, DodgeButton;

            public Hand RedHand, BlueHand;

            public DodgeMissCounter RedDodgeMissCounter, BlueDodgeMissCounter;

            public Image RedSplashImage, BlueSplashImage;

            ScreenShake ScreenShake;

            public Transform ShakeContentWrapper;

            

            /// <summary>
            /// The player whose hand attacks; the other hand dodges. It is set only through
            /// SetAttackTurn.
            /// </summary>
            CYF.Player AttackTurn;

            /// <summary>
            /// Durations are in seconds. The offsets are distances along each hand's
            /// transform.right.
            /// </summary>
            public float AttackDuration = 0.25f, DodgeDuration = 0.1f, ReturnHandsDuration = 0.2f;
            public float AttackOffset = 700, DodgeOffset = 590;

            public float ButtonSwitchOffset = 400, ButtonSwitchDuration = 0.2f;

            /// <summary>
            /// Wait between a move's outcome and what follows it, such as the hurt mark, the score
            /// or the turn switch.
            /// </summary>
            public float ResetMovePauseDuration = 0.5f;

            /// <summary>
            /// Kept separate from the buttons' interactable flags because the Q and E keys bypass
            /// the buttons and check only this flag.
            /// </summary>
            bool InputEnabled = true;

            // Use this for initialization
            private void Start()
            {
				scoreSystem.setMaxScore(MaxScore);
                AttackButton.onClick.AddListener(OnAttackButton);
                DodgeButton.onClick.AddListener(OnDodgeButton);

                ScreenShake = GetComponent<ScreenShake>();
                ScreenShake.SetShakeTransform(ShakeContentWrapper);

                // Integer Range excludes 2, so 0 or 1 is cast to CYF.Player to pick the first
                // attacker.
                SetAttackTurn((CYF.Player)UnityEngine.Random.Range(0, 2));
            }

            // Update is called once per frame
            protected override void onUpdate()
            {
                // The keyboard shortcuts go through the same handlers and guards as the buttons.
                if(Input.GetKeyDown(KeyCode.Q))
                {
                    OnAttackButton();
                }
                if (Input.GetKeyDown(KeyCode.E))
                {
                    OnDodgeButton();
                }
            }

            protected override void onAwake() { }

            private void OnAttackButton()
            {
                if (!IsIngame() || !InputEnabled)
                    return;

                Hand attackingHand = GetAttackingHand();
                // Only an Idle hand may move, so repeated presses during a move, or before
                // ResetHands runs, are ignored.
                if (attackingHand.GetState() != Hand.State.Idle)
                    return;
                AttackButton.interactable = false;
                // The state is set when the button is pressed, not when the slide ends, so a
                // DodgeCoroutine that is already running will see Attacked.
                attackingHand.SetState(Hand.State.Attacked);
                StartCoroutine(AttackCoroutine());
                AudioManager.playSoundS("slide");
            }

            private void OnDodgeButton()
            {
                if (!IsIngame() || !InputEnabled)
                    return;

                Hand dodgingHand = GetDodgingHand();
                if (dodgingHand.GetState() != Hand.State.Idle)
                    return;
                DodgeButton.interactable = false;
                dodgingHand.SetState(Hand.State.Dodged);
                StartCoroutine(DodgeCoroutine());
                AudioManager.playSoundS("slide");
            }

            IEnumerator AttackCoroutine()
            {
                Hand attackingHand = GetAttackingHand();
                Hand dodgingHand = GetDodgingHand();

                Vector3 attackingHandStartPos = attackingHand.GetDefaultPosition();
                // The attack slides AttackOffset units against the hand's right direction; the
                // dodge moves along that direction.
                Vector3 attackingHandEndPos = attackingHandStartPos - AttackOffset * attackingHand.transform.right;

                float time = 0;
                // The last frame may stop short of 1, so the hand is snapped to the end position
                // after the loop.
                while (time <= AttackDuration)
                {
                    // SinOut eases from 0 to 1: t = 0 gives 0, 0.25 gives about 0.146, 0.5 gives
                    // 0.5 and 1 gives 1.
                    float t = SinOut(time / AttackDuration);

                    attackingHand.transform.localPosition = Vector3.Lerp(attackingHandStartPos, attackingHandEndPos, t);

                    time += Time.deltaTime;
                    yield return null;
                }

                attackingHand.transform.localPosition = attackingHandEndPos;

                // Input stays off from here until ResetHands' callback runs, whether the attack
                // hits or misses.
                DisableInput();

                // The dodger's state decides the result. Idle means no dodge was pressed before
                // the slide ended; Dodged means the dodge came first, even by a single frame.
                if (dodgingHand.GetState() == Hand.State.Idle)
                {
                    // WIN ATTACK
                    AudioManager.playSoundS("slap");
                    ScreenShake.Shake();

                    yield return new WaitForSeconds(ResetMovePauseDuration);
                    // AttackTurn does not change during the wait, so this is the same dodging
                    // hand.
                    GetDodgingHand().Hurt();

                    // The attacker scores; with AttackTurn BLUE, the blue score rises.
                    if (AttackTurn == CYF.Player.BLUE)
                    {
                        scoreSystem.incrementBlueScore();
                    }
                    else
                    {
                        scoreSystem.incrementRedScore();
                    }

                    SwitchAttackTurnOrWin();
                }
                else if (dodgingHand.GetState() == Hand.State.Dodged)
                {
                    // MISS ATTACK
                    yield return new WaitForSeconds(ResetMovePauseDuration);

                    // A missed attack scores nothing and passes the turn.
                    SwitchAttackTurn();
                }
            }

            IEnumerator DodgeCoroutine()
            {
                Hand attackingHand = GetAttackingHand();
                Hand dodgingHand = GetDodgingHand();

                Vector3 dodgingHandStartPos = dodgingHand.GetDefaultPosition();
                Vector3 dodgingHandEndPos = dodgingHandStartPos + DodgeOffset * dodgingHand.transform.right;

                float time = 0;
                while (time <= DodgeDuration)
                {
                    float t = SinOut(time / DodgeDuration);

                    dodgingHand.transform.localPosition = Vector3.Lerp(dodgingHandStartPos, dodgingHandEndPos, t);

                    time += Time.deltaTime;
                    yield return null;
                }

                dodgingHand.transform.localPosition = dodgingHandEndPos;

                // This also disables the attack button, so an attacker who has not pressed yet can
                // no longer attack.
                DisableInput();

                // Dodging while the attacker is Idle counts as a wrong dodge for the dodging
                // player; with AttackTurn BLUE, red is dodging and red's counter rises. If the
                // attacker is already Attacked, nothing happens here, because AttackCoroutine sees
                // Dodged and handles the miss.
                if (attackingHand.GetState() == Hand.State.Idle)
                {
                    AudioManager.playSoundS("wrong");
                    // HURT YOURSELF
                    if (AttackTurn == CYF.Player.BLUE)
                    {
                        RedDodgeMissCounter.incrementCount();

                        yield return new WaitForSeconds(ResetMovePauseDuration);

                        // The third wrong dodge in a turn triggers the penalty. The counters
                        // return to 0 only in SwitchAttackTurnCoroutine.
                        if (RedDodgeMissCounter.getCount() == 3)
                        {
                            StartCoroutine(ThreeDodgesPenaltyCoroutine(CYF.Player.RED));
                        }
                        else
                        {
                            // Otherwise the hands return to their start positions and the same
                            // turn continues.
                            ResetHands();
                        }
                    }
                    else
                    {
                        BlueDodgeMissCounter.incrementCount();

                        yield return new WaitForSeconds(ResetMovePauseDuration);

                        if (BlueDodgeMissCounter.getCount() == 3)
                        {
                            StartCoroutine(ThreeDodgesPenaltyCoroutine(CYF.Player.BLUE));
                        }
                        else
                        {
                            ResetHands();
                        }
                    }
                }
                else if (attackingHand.GetState() == Hand.State.Attacked)
                {
                    // DODGE ATTACK
                }
            }

            /// <summary>
            /// Any AttackTurn other than BLUE selects the red hand.
            /// </summary>
            Hand GetAttackingHand()
            {
                if (AttackTurn == CYF.Player.BLUE)
                    return BlueHand;
                else
                    return RedHand;
            }

            /// <summary>
            /// Mirrors GetAttackingHand but keys on RED, so for BLUE or RED the two methods return
            /// different hands.
            /// </summary>
            Hand GetDodgingHand()
            {
                if (AttackTurn == CYF.Player.RED)
                    return BlueHand;
                else
                    return RedHand;
            }

            void ResetHands()
            {
                // Both hands return over ReturnHandsDuration. The callback waits 0.1 s longer, so
                // the hands reach their start positions before input is enabled and both become
                // Idle. The timer runs on the canvas object rather than on either hand.
                jjAction.AddAction(BlueHand.gameObject, jjAction.MoveTo(BlueHand.GetDefaultPosition(), ReturnHandsDuration));
                jjAction.AddAction(RedHand.gameObject, jjAction.MoveTo(RedHand.GetDefaultPosition(), ReturnHandsDuration));
                jjAction.AddAction(canvas.gameObject, jjAction.Wait(ReturnHandsDuration + 0.1f).setOnComplete(delegate
                {
                    EnableInput();

                    BlueHand.SetState(Hand.State.Idle);
                    RedHand.SetState(Hand.State.Idle);
                }));
            }

            void SwitchAttackTurnOrWin()
            {
                // Blue is checked first. The check runs after each point, so a score that reaches
                // MaxScore ends the game before the turn passes.
                if(scoreSystem.getBlueScore() == MaxScore)
                {
                    Win(CYF.Player.BLUE);
                }
                else if(scoreSystem.getRedScore() == MaxScore)
                {
                    Win(CYF.Player.RED);
                }
                else
                {
                    SwitchAttackTurn();
                }
                
            }

            void SwitchAttackTurn()
            {
                StartCoroutine(SwitchAttackTurnCoroutine());
            }

            IEnumerator SwitchAttackTurnCoroutine()
            {
                // ResetHands re-enables input after ReturnHandsDuration + 0.1 s. With the defaults
                // that is 0.3 s, while the button moves below take 0.4 s in total.
                ResetHands();

                // Wrong-dodge counters count only within one turn.
                BlueDodgeMissCounter.setCount(0);
                RedDodgeMissCounter.setCount(0);

                // Direction is +1 when the attack button is to the right of the dodge button in
                // world x, and -1 otherwise.
                int direction = -1;
                if (AttackButton.transform.position.x > DodgeButton.transform.position.x)
                    direction = 1;

                // Each button's parent moves by direction * ButtonSwitchOffset along the button's
                // up axis, once before the turn flips and once after it. With an offset of 400,
                // that is two moves of 400.
                jjAction.AddAction(AttackButton.transform.parent.gameObject, jjAction.MoveBy(direction * ButtonSwitchOffset * AttackButton.transform.up, ButtonSwitchDuration));
                jjAction.AddAction(DodgeButton.transform.parent.gameObject, jjAction.MoveBy(direction * ButtonSwitchOffset * DodgeButton.transform.up, ButtonSwitchDuration));

                yield return new WaitForSeconds(ButtonSwitchDuration);

                // The turn flips midway, while the buttons are away from their rest positions.
                if (AttackTurn == CYF.Player.BLUE)
                    SetAttackTurn(CYF.Player.RED);
                else
                    SetAttackTurn(CYF.Player.BLUE);

                jjAction.AddAction(AttackButton.transform.parent.gameObject, jjAction.MoveBy(direction * ButtonSwitchOffset * AttackButton.transform.up, ButtonSwitchDuration));
                jjAction.AddAction(DodgeButton.transform.parent.gameObject, jjAction.MoveBy(direction * ButtonSwitchOffset * DodgeButton.transform.up, ButtonSwitchDuration));
            }

            void SetAttackTurn(CYF.Player player)
            {
                AttackTurn = player;
				// On blue's turn, ButtonsContainer stays unrotated and the blue hand is drawn on
				// top. For any other player, the container is turned 180 degrees about z and red
				// is drawn on top.
				if(player == CYF.Player.BLUE)
				{
					ButtonsContainer.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
					BringToFront_BlueHand();
				}
				else
				{
					ButtonsContainer.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
					BringToFront_RedHand();
				}
            }

            IEnumerator ThreeDodgesPenaltyCoroutine(CYF.Player player)
            {
                // The hands are moved back without ResetHands, so input stays off and the hand
                // states stay set until SwitchAttackTurnOrWin passes the turn. After a win, they
                // stay that way.
                jjAction.AddAction(BlueHand.gameObject, jjAction.MoveTo(BlueHand.GetDefaultPosition(), ReturnHandsDuration));
                jjAction.AddAction(RedHand.gameObject, jjAction.MoveTo(RedHand.GetDefaultPosition(), ReturnHandsDuration));

                yield return new WaitForSeconds(ReturnHandsDuration);

                // player is the one who missed three dodges, so the opponent scores and this
                // player's hand gets the hurt mark and the splash.
                if (player == CYF.Player.BLUE)
                {
                    scoreSystem.incrementRedScore();
                    BlueHand.Hurt();

                    StartCoroutine(SplashBlink(BlueSplashImage));
                }
                else
                {
                    scoreSystem.incrementBlueScore();
                    RedHand.Hurt();

                    StartCoroutine(SplashBlink(RedSplashImage));
                }

                AudioManager.playSoundS("slap");
                ScreenShake.Shake();

                SwitchAttackTurnOrWin();
            }
			
			IEnumerator SplashBlink(Image splashImage)
			{
				splashImage.enabled = true;
				// The splash image stays visible for 0.3 s.
				yield return new WaitForSeconds(0.3f);
				splashImage.enabled = false;
			}

            void SwitchHandsDrawOrder()
            {
                // UI siblings later in the order are drawn on top. Example: with blue at index 2
                // and red at 3, blue moves to 3, which shifts red to 2, and red is then set to 2,
                // so the two swap.
                int tempIndex = BlueHand.transform.GetSiblingIndex();
                BlueHand.transform.SetSiblingIndex(RedHand.transform.GetSiblingIndex());
                RedHand.transform.SetSiblingIndex(tempIndex);
            }

            void BringToFront_BlueHand()
            {
                // Swaps only when blue is behind red, so repeated calls leave the order unchanged.
                if (BlueHand.transform.GetSiblingIndex() < RedHand.transform.GetSiblingIndex())
                    SwitchHandsDrawOrder();
            }

            void BringToFront_RedHand()
            {
                if (BlueHand.transform.GetSiblingIndex() > RedHand.transform.GetSiblingIndex())
                    SwitchHandsDrawOrder();
            }

            void EnableInput()
            {
                InputEnabled = true;
                AttackButton.interactable = true;
                DodgeButton.interactable = true;
            }

            void DisableInput()
            {
                // Clears both the flag checked by key input and the buttons' interactable state.
                InputEnabled = false;
                AttackButton.interactable = false;
                DodgeButton.interactable = false;
            }

            float SinOut(float t)
            {
                // Equals (1 - cos(pi t)) / 2, which eases in and out symmetrically over 0..1.
                return 0.5f * Mathf.Sin(Mathf.PI * t - Mathf.PI * 0.5f) + 0.5f;
            }
        }
    }
}
