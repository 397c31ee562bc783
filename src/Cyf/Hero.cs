/*
 * Represents one fighter in the arena. It owns the hero's health, pushes the health fraction to
 * its HealthBar, and reports contacts with other heroes to Arena.Instance, which decides what a
 * collision does. Physics runs on this object, and a separate graphics transform follows it during
 * play.
 */
using UnityEngine;

namespace Cyf
{
    namespace Arena
    {
        public class Hero : MonoBehaviour
        {
            public CYF.Player Player = CYF.Player.NONE;

            public Transform GraphcisTransform;
            public HealthBar HealthBar;
            public HeroClass Class;
            public int MaxHealth;
            public int Power;

            int health;

            Rigidbody2D rigidbody;
            CircleCollider2D collider;
            float radius;

            // Use this for initialization
            void Start()
            {
                // Health starts full in Start. The collider's unscaled radius is cached here for
                // GetScaledRadius.
                health = MaxHealth;

                rigidbody = GetComponent<Rigidbody2D>();
                collider = GetComponent<CircleCollider2D>();
                radius = collider.radius;
            }

            // Update is called once per frame
            void Update()
            {
                // While the arena is not in play, the graphics stop following the body.
                if (!Arena.Instance.IsIngame())
                    return;

                GraphcisTransform.position = transform.position;
            }

            void OnCollisionEnter2D(Collision2D collision)
            {
                // Unity sends this message to both heroes in a contact, so ProcessHeroCollision is
                // called twice, with the arguments swapped.
                Hero hero = collision.gameObject.GetComponent<Hero>();
                if (hero != null)
                {
                    Arena.Instance.ProcessHeroCollision(this, hero);
                }
            }

            /// <summary>
            /// A negative damage heals, since the value only feeds SetHealth.
            /// </summary>
            public void DealDamage(int damage)
            {
                SetHealth(health - damage);
            }

            public void Heal(int amount)
            {
                SetHealth(health + amount);
            }

            public void SetHealth(int health)
            {
                // Health is clamped to 0..MaxHealth. With MaxHealth 100 and health 30,
                // DealDamage(50) gives 0 and a bar portion of 0; Heal(200) from 80 gives 100 and a
                // portion of 1.
                this.health = Mathf.Clamp(health, 0, MaxHealth);
                Debug.Log("health: " + this.health + "; " + (float)this.health / MaxHealth);
                HealthBar.SetPortion((float)this.health / MaxHealth);
            }

            public float GetHealth()
            {
                return health;
            }

            public float GetScaledRadius()
            {
                // Only the x scale is used, so this assumes uniform scaling; radius 0.5 at scale 2
                // gives 1.
                return radius * transform.localScale.x;
            }

            public Rigidbody2D GetRigidbody()
            {
                return rigidbody;
            }

            public void DisableCollider()
            {
                collider.enabled = false;
            }

            public void EnableCollider()
            {
                collider.enabled = true;
            }
        }
    }
}
