/*
 * Checks single rules that the jobs depend on, calling components directly on a freshly loaded
 * scene: health bounds, god mode with weapon slots, and knock-back against walls.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    public RuleTests()
    {
        Dungeon.Load();
    }

    [Fact]
    public void HealthStaysBetweenZeroAndMax()
    {
        var health = Dungeon.player.GetComponent<HealthSystem>();
        // A cure at full health stays at 3. Damage past zero stops at 0 and marks death, and a
        // cure after death still counts.
        health.Cure(1);
        Assert.Equal(3, health.GetHealth());
        health.Damage(5);
        Assert.Equal(0, health.GetHealth());
        Assert.True(health.IsDead());
        health.Cure(1);
        Assert.Equal(1, health.GetHealth());
    }

    [Fact]
    public void GodModeKeepsTheRealLoadoutAndFullSlotsDropAWeapon()
    {
        var inventory = Dungeon.player.GetComponent<Inventory>();
        inventory.GetWeapon("Bow");
        Program.Run("1");
        // A weapon gained in god mode is in the real loadout once god mode is off; with every slot
        // full, the Arrow changes nothing.
        inventory.GetWeapon("Boomerang");
        Assert.Equal("Bow", inventory.GetUnequipped(0));
        Program.Run("1");
        Assert.Equal("Bow", inventory.GetEquipped());
        Assert.Equal("Boomerang", inventory.GetUnequipped(0));
        inventory.GetWeapon("LaserGun");
        inventory.AddBomb(1);
        inventory.GetWeapon("Arrow");
        Assert.Equal("Bow", inventory.GetEquipped());
        Assert.Equal(new[] { "Boomerang", "LaserGun", "Bomb" },
            new[] { inventory.GetUnequipped(0), inventory.GetUnequipped(1), inventory.GetUnequipped(2) });
    }

    [Fact]
    public void KnockBackStopsAtAWall()
    {
        Program.Run("down 15");
        Program.Run("left 75");
        // Knocked left, the player ends between x 32.8 and 33.1, held there by the wall.
        Dungeon.player.GetComponent<PlayerController>().TakeDamage(Direction.Left, 0.5f);
        Program.Run("wait 30");
        Assert.InRange(Dungeon.player.transform.position.x, 32.8f, 33.1f);
    }
}
