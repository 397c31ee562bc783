/*
 * Draws a vertical health bar: the green bar's height tracks the health portion and stays pinned
 * to the top of the background, and a white bar marks the part a predicted hit would remove.
 */
using UnityEngine;

namespace Cyf.Arena
{
    public class HealthBar : MonoBehaviour
    {
        public SpriteRenderer GreenBar;
        public SpriteRenderer WhiteBar;

        private SpriteRenderer BackgroundBar;

        private float maxSize;

        private void Start()
        {
            BackgroundBar = GetComponent<SpriteRenderer>();
            // The full height is the background sprite's size, read once at Start.
            maxSize = BackgroundBar.size.y;
            SetPortion(1);
            HideDamagePrediction();
        }

        public void SetPortion(float portion)
        {
            var max = BackgroundBar.bounds.max.y;

            GreenBar.size = new Vector2(GreenBar.size.x, maxSize * portion);
            // Placing the centre at the top minus half the height keeps the bar's top at the
            // background's top; e.g. full height 2 and portion 0.5 give height 1, centred 0.5
            // below the top.
            GreenBar.transform.position = new Vector3(GreenBar.transform.position.x, max - GreenBar.size.y / 2, GreenBar.transform.position.z);
        }

        public void ShowDamagePrediction(float portion)
        {
            // An empty green bar has nothing to mark.
            if (GreenBar.size.y == 0)
            {
                return;
            }

            WhiteBar.enabled = true;
            var min = GreenBar.bounds.min.y;

            // The white part is 1 − portion of the green height, clamped to it and drawn from the
            // green bar's bottom up; e.g. green height 1 and portion 0.75 give 0.25.
            var white = Mathf.Clamp(GreenBar.size.y * (1 - portion), 0, GreenBar.size.y);
            WhiteBar.size = new Vector2(WhiteBar.size.x, white);
            WhiteBar.transform.position = new Vector3(WhiteBar.transform.position.x, min + white / 2, WhiteBar.transform.position.z);
        }

        public void HideDamagePrediction()
        {
            WhiteBar.enabled = false;
        }
    }
}
