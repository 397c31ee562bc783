/*
 * Names the three hero classes; the arena scene gives each side one of each.
 */
namespace Cyf.Arena
{
    public enum HeroClass { Attacker, DamageDealer, Healer }
}
