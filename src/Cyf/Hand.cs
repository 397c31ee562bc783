/*
 * Holds one hand's move state and its starting position, and stacks hurt marks on the hand when it
 * is hit. RedHands sets and reads the state, moves the hand, and uses the saved position as the
 * point to return to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Cyf
{
    namespace RedHands
    {
        public class Hand : MonoBehaviour
        {
            public enum State
            {
                Idle,
                Attacked,
                Dodged
            }

            State CurrentState;

            Vector3 DefaultPosition;

            // Use this for initialization
            void Start()
            {
                // Captured once in Start, so the hand must be at rest when the scene starts; every
                // later return targets this position.
                DefaultPosition = transform.localPosition;
            }
            public GameObject HurtPrefab;

            int Hurts = 0;

            /// <summary>
            /// Each call adds a mark at a random local point with x in -440..-355 and y in
            /// -30..105. The mark's alpha is lowered by 0.05 for each earlier mark, so the third
            /// mark loses 0.10.
            /// </summary>
            public void Hurt()
            {
                float minX = -440, maxX = -355;
                float minY = -30, maxY = 105;

                float x = UnityEngine.Random.Range(minX, maxX);
                float y = UnityEngine.Random.Range(minY, maxY);


                GameObject hurt = Instantiate(HurtPrefab, transform);
                hurt.transform.localPosition = new Vector2(x, y);

                Image im = hurt.GetComponent<Image>();
                im.color -= new Color(0, 0, 0, Hurts * 0.05f);
                Hurts++;
            }

            /// <summary>
            /// RedHands writes Attacked or Dodged when a button is pressed and sets Idle again only
            /// when it resets the hands.
            /// </summary>
            public State GetState()
            {
                return CurrentState;
            }
            public void SetState(State state)
            {
                CurrentState = state;
            }

            public Vector3 GetDefaultPosition()
            {
                return DefaultPosition;
            }
        }
    }
}
