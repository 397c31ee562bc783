/*
 * Draws the aim preview for a hero being dragged: a ghost of the hero where it would first touch
 * something, an arrow along the aim, and a ring and damage preview on any hero it would strike.
 * UpdatePrediction runs the cast and shows or hides each part. SetTargetHero tracks the targeted
 * hero, so its health bar preview is hidden again when the target changes or the preview is
 * hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Cyf.Arena
{
    public class DirectionPredictor : MonoBehaviour
    {
        public SpriteRenderer HeroHitMockup;
        public SpriteRenderer AimArrow;
        public SpriteRenderer TargetVisualizer;

        private Hero currentTargetHero;

        private void Start()
        {
            HidePredictor();
        }

        public void UpdatePrediction(Hero hero, Vector2 aimDirection)
        {
            // Normalised so the cast and the arrow use a unit direction; the cast distance is not
            // limited.
            aimDirection.Normalize();

            RaycastHit2D hit = Physics2D.CircleCast(hero.transform.position, hero.GetScaledRadius(), aimDirection);
            if (hit)
            {
                // Turns the hit object's layer into a bit, e.g. layer 8 → 256, and tests it
                // against the heroes mask.
                int hitLayer = 1 << hit.transform.gameObject.layer;
                if ((hitLayer & Arena.Instance.HeroesLayerMask.value) > 0)
                {
                    SetTargetHero(hero, hit.transform.GetComponent<Hero>());
                }
                else
                {
                    SetTargetHero(hero, null);
                }

                ShowHitPrediction(hero, hit.point, hit.normal);
                ShowAimArrow(hero, aimDirection);
            }
            else
            {
                SetTargetHero(hero, null);
                // With nothing in the way, the whole preview is hidden, arrow included.
                HidePredictor();
            }
        }

        public void HidePredictor()
        {
            HeroHitMockup.enabled = false;
            AimArrow.enabled = false;
            TargetVisualizer.enabled = false;
            // Also clears the target, which hides the old target's damage preview.
            SetTargetHero(null, null);
        }

        private void ShowHitPrediction(Hero hero, Vector3 hitPoint, Vector3 hitNormal)
        {
            HeroHitMockup.enabled = true;
            // Hit point plus the surface normal times the radius gives the hero's centre at the
            // moment of contact.
            HeroHitMockup.transform.position = hitPoint + hitNormal * hero.GetScaledRadius();
            // Local z is forced to 1, which keeps the ghost at a fixed depth.
            HeroHitMockup.transform.localPosition = new Vector3(HeroHitMockup.transform.localPosition.x, HeroHitMockup.transform.localPosition.y, 1);
            HeroHitMockup.transform.localScale = new Vector3(1,1,1) * hero.transform.localScale.x;
            if (hero.Player == CYF.Player.BLUE)
            {
                // Colour subtraction works per channel, so the team colour's alpha of 1 drops to
                // 0.3.
                HeroHitMockup.color = CYF.BlueColor - new Color(0, 0, 0, 0.7f);
            }
            else
            {
                HeroHitMockup.color = CYF.RedColor - new Color(0, 0, 0, 0.7f);
            }
        }

        private void SetTargetHero(Hero hero, Hero targetHero)
        {
            // The old target's preview is hidden before the target changes, so a preview does not
            // stay on a hero that is no longer targeted.
            if (currentTargetHero != null)
            {
                currentTargetHero.HealthBar.HideDamagePrediction();
            }

            currentTargetHero = targetHero;
            if (currentTargetHero != null)
            {
                ShowTargetHeroCircle(targetHero);
                ShowTargetHeroDamagePrediction(hero, targetHero);
            }
            else
            {
                TargetVisualizer.enabled = false;
            }
        }

        private void ShowTargetHeroCircle(Hero targetHero)
        {
            TargetVisualizer.enabled = true;
            TargetVisualizer.transform.position = targetHero.transform.position;
            // The ring is drawn 10% larger than the target.
            TargetVisualizer.transform.localScale = targetHero.transform.localScale * 1.1f;
        }

        // Shows on the target hero's health bar the part that this hero's hit would take away.
        // Only when hero and targetHero are on different teams.
        private void ShowTargetHeroDamagePrediction(Hero hero, Hero targetHero)
        {
            if (hero.Player != targetHero.Player)
            {
                // Passes (target health − Power) / target health, the share of the target's health
                // left after the hit.
                targetHero.HealthBar.ShowDamagePrediction((targetHero.GetHealth() - hero.Power) / targetHero.GetHealth());
            }
        }

        private void ShowAimArrow(Hero hero, Vector2 aimDirection)
        {
            AimArrow.enabled = true;
            AimArrow.transform.position = hero.transform.position;
            AimArrow.transform.localPosition = new Vector3(AimArrow.transform.localPosition.x, AimArrow.transform.localPosition.y, 1);
            // The rotation is the signed angle from +x to the aim, e.g. straight up gives 90
            // degrees.
            AimArrow.transform.localRotation =  Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.right, aimDirection));
        }
    }
}
