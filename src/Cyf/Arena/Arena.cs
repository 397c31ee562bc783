/*
 * Lets the player on turn flick a hero: pressing on a hero selects it, dragging shows an aim
 * preview through DirectionPredictor, and releasing pushes the hero away from the pointer.
 * ProcessHeroCollision then applies damage or healing from the hero of the side on turn.
 */
using Cyf.Arena;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Cyf.Arena
{
    public class Arena : CYFGame
    {
        public static Arena Instance;
        public LayerMask HeroesLayerMask;
        public DirectionPredictor DirectionPredictor;

        private Hero selectedHero;

        private Pointer pointer = new Pointer();

        protected override void onAwake()
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }
            Instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        protected override void onUpdate()
        {
            if (!IsIngame())
            {
                return;
            }

            pointer.Update();

            if (pointer.Down())
            {
                // A zero-direction raycast tests only the point under the pointer, and a press is
                // ignored while a hero is already selected.
                RaycastHit2D hit = Physics2D.Raycast(pointer.GetWorldPosition(), Vector2.zero, 100, HeroesLayerMask);
                if (hit && selectedHero == null)
                {
                    selectedHero = hit.transform.gameObject.GetComponent<Hero>();
                    // The collider stays off while aiming, so the predictor's circle cast, which
                    // starts at the hero's centre, is not stopped by the hero's own collider.
                    selectedHero.DisableCollider();
                }
            }

            if (pointer.Hold() && selectedHero != null)
            {
                // The aim runs from the pointer to the hero, opposite to the drag, like a
                // slingshot.
                var heroToCrosshairDir = selectedHero.transform.position - pointer.GetWorldPosition();
                DirectionPredictor.UpdatePrediction(selectedHero, heroToCrosshairDir);
            }

            if (pointer.Up())
            {
                if (selectedHero != null)
                {
                    // Hide aim prediction.
                    selectedHero.EnableCollider();
                    DirectionPredictor.HidePredictor();

                    // DirectionPredictor.UpdatePrediction() normalizes the aimDirection,
                    // so we do that here too.
                    Vector2 heroToCrosshairDir = selectedHero.transform.position - pointer.GetWorldPosition();
                    heroToCrosshairDir.Normalize();
                    // The force is always 1500 along the aim; how far the pointer was dragged does
                    // not change it.
                    heroToCrosshairDir *= 1500f;
                    selectedHero.GetRigidbody().AddForce(heroToCrosshairDir);
                }
                // Cleared on every release, even when no hero was selected.
                selectedHero = null;
            }
        }

        public void ProcessHeroCollision(Hero hero1, Hero hero2)
        {
            //Determine colliding hero's actions
            if (hero1.Player == turnSystem.getCurrentTurn())
            {
                // Only a hero of the side on turn acts: attackers and damage dealers hurt heroes
                // of the other side by their Power, healers heal heroes of their own side, and any
                // other pairing does nothing.
                if (hero1.Class == HeroClass.Attacker || hero1.Class == HeroClass.DamageDealer)
                {
                    if (hero1.Player != hero2.Player)
                        hero2.DealDamage(hero1.Power);
                }
                else if (hero1.Class == HeroClass.Healer && hero1.Player == hero2.Player)
                {
                    hero2.Heal(hero1.Power);
                }
            }
        }
    }
}
