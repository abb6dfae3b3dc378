/*
 * Drives the game with the same text commands a player types, one fact per feature, and then
 * checks the scene. Each fact starts from a scene rebuilt in the constructor and feeds command
 * lines to Program.Run through Play. It reads the player's position, health and inventory through
 * properties that look the player up again on every read. Helpers find objects by tag, and
 * AssertNear allows a small tolerance where movement stops just short of an exact value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, played from the example's scene as a player types it.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so this reload gives each fact a freshly loaded
    /// scene, whatever an earlier fact left behind.
    /// </summary>
    public JobTests()
    {
        Dungeon.Load();
    }

    /// <summary>
    /// These read Dungeon.player afresh on every use, so after the player is replaced, as in
    /// GetHurt and Win, they report the new one and not the old.
    /// </summary>
    private static Vector3 Position => Dungeon.player.transform.position;
    private static HealthSystem Health => Dungeon.player.GetComponent<HealthSystem>();
    private static Inventory Inventory => Dungeon.player.GetComponent<Inventory>();

    /// <summary>
    /// Runs the lines in order and drops the text that each Run returns; Screen calls Program.Run
    /// directly when it needs that text.
    /// </summary>
    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Passes when the straight-line distance between the points is under 0.05: (39, 5.43)
        // against (39, 5.4) is 0.03 apart and passes.
        Assert.True((expected - actual).magnitude < 0.05f, $"expected {expected}, got {actual}");
    }

    private static GameObject[] Tagged(string tag)
    {
        // Returns a snapshot in Engine.objects order, not sorted by distance; Rooms relies on
        // index 0 naming the same enemy throughout.
        return Engine.objects.Where(o => o.tag == tag).ToArray();
    }

    private static void EnterEastRoom()
    {
        Play("up 30", "right 110", "wait 60");
    }

    [Fact]
    public void Walk()
    {
        Play("up 40");
        AssertNear(new Vector3(39, 5.4f), Position); // the pillar
        Play("up right 15");
        Assert.Equal(40, Position.x);               // slid past its corner, snapped on turning up
        Assert.True(Position.y > 5.1f);
        Play("right 10");
        Assert.Equal(40, Position.x);               // the water
        Play("down 80");
        AssertNear(new Vector3(40, 1), Position);   // the wall
    }

    [Fact]
    public void PickUps()
    {
        // Starting one below full shows that the walk restores 1 health, since health ends at 3.
        Health.Damage(1);
        Play("left 90");
        Assert.Equal(new[] { 2, 1, 1 }, new[] { Inventory.GetRupees(), Inventory.GetKeys(), Inventory.GetBombs() });
        Assert.Equal(3, Health.GetHealth());
        Assert.Equal("Bomb", Inventory.GetEquipped());
        Play("z");
        Assert.Equal("None", Inventory.GetEquipped());
    }

    [Fact]
    public void WeaponPickUpsAndEquip()
    {
        Play("right 60");
        Assert.Equal("Bow", Inventory.GetEquipped());
        Assert.Equal(new[] { "Boomerang", "LaserGun", "None" }, Enumerable.Range(0, 3).Select(Inventory.GetUnequipped));
        Play("equip 1");
        Assert.Equal("LaserGun", Inventory.GetEquipped());
        Assert.Equal("Bow", Inventory.GetUnequipped(1));
    }

    [Fact]
    public void SwordAndBeam()
    {
        EnterEastRoom();
        Play("right 22");
        // The nearest enemy is picked before the attack, because Tagged returns enemies in scene
        // order.
        var enemy = Tagged("Enemy").OrderBy(e => (e.transform.position - Position).magnitude).First();
        Play("x");
        // The sword has one child for each facing, indexed by the Direction value; here it is the
        // one for Right.
        Assert.True(Dungeon.player.transform.GetChild(0).GetChild((int)Direction.Right).gameObject.activeSelf);
        Assert.Equal(1, enemy.GetComponent<HealthSystem>().GetHealth());   // the sword and the beam
    }

    [Fact]
    public void EquippedWeapons()
    {
        Play("left 90", "z");
        Assert.Equal(0, Inventory.GetBombs());
        Assert.Single(Engine.objects, o => o.name == "Bomb(Clone)");
        Play("right 150", "z");
        Assert.Equal(1, Inventory.GetRupees());
        Assert.True(Dungeon.player.transform.GetChild(2).GetChild((int)Direction.Right).gameObject.activeSelf);
        var boomerang = Dungeon.player.transform.GetChild(3);
        Play("wait 15", "up", "equip 0", "z", "wait 29");
        // away is the boomerang's height above the player on its way out; 14 frames later it must
        // be more than 1 unit closer, so it has turned back.
        float away = boomerang.position.y - Position.y;
        Play("z", "wait 14");                                   // no second one while it is out
        Assert.True(boomerang.position.y - Position.y < away - 1);
        Play("wait 20");
        Assert.False(boomerang.gameObject.activeSelf);
        AssertNear(Position, boomerang.position);
        Play("equip 1", "z");
        Assert.True(Dungeon.player.transform.GetChild(4).gameObject.activeSelf);
    }

    [Fact]
    public void GetHurt()
    {
        EnterEastRoom();
        var sprite = Dungeon.player.GetComponent<SpriteRenderer>();
        Play("right 35");
        // The contact took 0.5, leaving 2.5 of 3. It also starts a spell in which the player has
        // no control and is protected.
        Assert.Equal(2.5f, Health.GetHealth());
        Assert.False(GameControl.instance.CanPlayerControl());
        Assert.True(GameControl.instance.PlayerOnProtect());
        bool shown = sprite.enabled;
        Play("wait");
        Assert.NotEqual(shown, sprite.enabled);
        Play("wait 20");
        Assert.True(Position.x < 51);      // pushed back opposite his facing
        Play("wait 10");
        Assert.True(GameControl.instance.CanPlayerControl());
        Assert.True(sprite.enabled);
        var before = Dungeon.player;
        // Damage 2 leaves 0.5, and the next contact ends it; the player that replaces him has full
        // health, 3.
        Health.Damage(2);
        Play("right 60", "wait 120");
        Assert.NotSame(before, Dungeon.player);
        Assert.Equal(3, Health.GetHealth());
    }

    [Fact]
    public void Rooms()
    {
        var trap = Tagged("Trap").Single();
        var enemies = Tagged("Enemy");
        // This enemy is damaged before its room is entered, so its later health of 3 shows that
        // entering the room restored it.
        enemies[0].GetComponent<HealthSystem>().Damage(1);
        Play("up 30", "right 15", "up 80", "wait 60");
        Assert.True(trap.activeSelf);
        Play("down 40", "wait 60", "down 30", "right 110", "wait 60");
        Assert.False(trap.activeSelf);
        Assert.All(enemies, e => Assert.True(e.activeSelf));
        Assert.Equal(3, enemies[0].GetComponent<HealthSystem>().GetHealth());
        var door = Tagged("TempDoor")[0];
        var key = Engine.objects.Single(o => o.tag == "Key" && !o.activeSelf);
        Assert.True(door.activeSelf);
        foreach (var enemy in enemies)
            enemy.GetComponent<EnemyController>().TakeDamage(Direction.Right, 3);
        Play("wait 2");
        Assert.True(key.activeSelf);
        Assert.False(door.activeSelf);
        Play("left 60", "wait 60", "right 40", "wait 60");  // a cleared room stays open
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void LockedDoor()
    {
        var door = Tagged("LockedDoor").Single();
        Play("down 60");
        Assert.True(Position.y > 0.9f);
        // This round trip picks up the key. The second approach spends it, hides the door's first
        // child and lets the player through to below y 0.
        Play("up 30", "left 60", "right 60", "down 60");
        Assert.Equal(0, Inventory.GetKeys());
        Assert.False(door.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Position.y < 0);
    }

    [Fact]
    public void DoorsBetweenRooms()
    {
        Play("up 30", "left 100", "wait 60");
        AssertNear(new Vector3(23.5f, 6.65f, -11.1f), Dungeon.camera.transform.position);
        Assert.True(Position.x < 31);
        Play("right 40", "wait 60");
        AssertNear(new Vector3(39.5f, 6.65f, -11.1f), Dungeon.camera.transform.position);
        Play("right 75", "up 80", "wait 60");
        AssertNear(new Vector3(39.5f, 17.65f, -11.1f), Dungeon.camera.transform.position);
        Assert.True(Position.y > 11);
        Play("down 40", "wait 60");
        AssertNear(new Vector3(39.5f, 6.65f, -11.1f), Dungeon.camera.transform.position);
        Assert.True(Position.y < 10);
    }

    [Fact]
    public void Stairs()
    {
        Play("up 20", "right 62");
        AssertNear(new Vector3(23.5f, 17.65f, -11.1f), Dungeon.camera.transform.position);
        Play("up 20");
        AssertNear(new Vector3(39.5f, 6.65f, -11.1f), Dungeon.camera.transform.position);
        Assert.Equal(44, Position.x);
    }

    [Fact]
    public void GodMode()
    {
        // 1 switches god mode on: all counts read 99, every weapon is held, and damage leaves
        // health full.
        Play("right 60", "1");
        Assert.Equal(new[] { 99, 99, 99 }, new[] { Inventory.GetRupees(), Inventory.GetKeys(), Inventory.GetBombs() });
        Assert.Equal("Bomb", Inventory.GetEquipped());
        Assert.Equal(new[] { "Bow", "Boomerang", "LaserGun" }, Enumerable.Range(0, 3).Select(Inventory.GetUnequipped));
        Health.Damage(1);
        Assert.Equal(3, Health.GetHealth());
        // After switching off, the loadout is the one from before god mode, bombs read 0, and one
        // placed bomb remains in the scene.
        Play("z", "1");
        Assert.Single(Engine.objects, o => o.name == "Bomb(Clone)");
        Assert.Equal(0, Inventory.GetBombs());
        Assert.Equal("Bow", Inventory.GetEquipped());
        Assert.Equal(new[] { "Boomerang", "LaserGun", "None" }, Enumerable.Range(0, 3).Select(Inventory.GetUnequipped));
    }

    [Fact]
    public void Win()
    {
        // inOldStage is static, so it is set false here; the later true must then come from
        // reaching the goal, whatever earlier facts left.
        GameControl.inOldStage = false;
        Play("right 110");
        Assert.True(GameControl.inOldStage);
        Assert.False(GameControl.instance.CanPlayerControl());
        var before = Dungeon.player;
        Play("wait 120");
        Assert.NotSame(before, Dungeon.player);
        Play("right 60");
        Assert.False(GameControl.inOldStage);
    }

    [Fact]
    public void WallMaster()
    {
        // The command is given in the left room. After 120 frames the player has lost 1 health and
        // is back where the camera sits at x 39.5.
        Play("up 30", "left 100", "wait 60", "wallmaster 1", "wait 120");
        Assert.Equal(2, Health.GetHealth());
        AssertNear(new Vector3(35.5f, 1.5f), Position);
        AssertNear(new Vector3(39.5f, 6.65f, -11.1f), Dungeon.camera.transform.position);
    }

    [Fact]
    public void Screen()
    {
        // Program.Run returns a status line, and only its tail, from health to god mode, is
        // compared.
        Assert.EndsWith("| health 3/3 | rupees 2 keys 1 bombs 1 | weapon Bomb [None, None, None] | camera (39.5, 6.65, -11.1) | god off",
            Program.Run("left 90"));
    }
}
