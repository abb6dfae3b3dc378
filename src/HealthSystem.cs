/*
 * Tracks a float health value between zero and max_health. Damage is blocked while invincible or,
 * for the object tagged "Link", while GameControl's god mode is on.
 */
using UnityEngine;
public class HealthSystem : MonoBehaviour
{
    public float max_health = 3;
    private float current_health = 3;
    private bool invincible = false;
    public float GetMaxHealth()
    {
        return max_health;
    }
    public float GetHealth()
    {
        return current_health;
    }
    public void SetMaxHealth(float value)
    {
        max_health = value;
    }
    public void SetInvincibility(bool status)
    {
        invincible = status;
    }
    public void SetGodMod()
    {
        // Also refills health, so calling this every frame keeps health full.
        invincible = true;
        Restore();
    }
    public void Damage(float hurt)
    {
        if (invincible || (GameControl.instance.godMode && gameObject.tag == "Link"))
            return;
        // Clamped at zero, so IsDead stays true after overkill, e.g. 0.5 health minus 1 reads 0.
        current_health -= hurt;
        if (current_health < 0)
            current_health = 0;
    }
    public void Cure(float amount)
    {
        current_health += amount;
        if (current_health > max_health)
            current_health = max_health;
    }
    public void Restore()
    {
        current_health = max_health;
    }
    public bool IsFull()
    {
        return current_health == max_health;
    }
    public bool IsDead()
    {
        return current_health <= 0;
    }
}
