/*
 * Base through which a weapon's hit on an Enemy-tagged object deals damage.
 */
using UnityEngine;

public abstract class CharacterController : MonoBehaviour
{
    protected SpriteRenderer sprite;
    protected HealthSystem health_system;

    public abstract void TakeDamage(Direction dir, float hurt);
}
