/*
 * Tracks the first touch for arena input. The owner must call Update each frame to refresh the
 * cached world position, while Down, Hold and Up read Unity's touch input directly. Only touch
 * input is read.
 */
using UnityEngine;

namespace Cyf
{
    namespace Arena
    {
        public class Pointer
        {
            Vector3 pointerWorldPos = Vector3.zero;

            // Use this for initialization
            public Pointer() { }

            // Update is called once per frame
            public void Update()
            {
                if (Input.touchCount > 0)
                {
                    Vector2 pointerScreenPos = Input.GetTouch(0).position;
                    // Converts the first touch's screen point to world space through Camera.main.
                    pointerWorldPos = Camera.main.ScreenToWorldPoint(pointerScreenPos);
                }
                else
                {
                    // With no touch, the position falls back to the origin, so callers should
                    // check Hold before using it.
                    pointerWorldPos = Vector2.zero;
                }
            }

            public Vector3 GetWorldPosition()
            {
                return pointerWorldPos;
            }

            public bool Down()
            {
                // Down and Up check only the first touch's phase in the current frame and do not
                // use the cached position.
                return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
            }

            public bool Hold()
            {
                return Input.touchCount > 0;
            }

            public bool Up()
            {
                return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
            }
        }
    }
}
