using UnityEngine;

public class EnemyController : CharacterController
{
    // Awake, not Start: ActivateRoom calls Respawn in the frame that it wakes the enemy.
    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        health_system = GetComponent<HealthSystem>();
    }

    public void Respawn()
    {
        health_system.Restore();
    }

    // A destroyed enemy leaves its room's enemies holder, which is how ActivateRoom counts a clear.
    public override void TakeDamage(Direction dir, float hurt)
    {
        health_system.Damage(hurt);
        if (health_system.IsDead())
            Destroy(gameObject);
    }
}
