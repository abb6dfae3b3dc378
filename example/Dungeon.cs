using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scene that Unity would load, laid out from a text map with one unit a tile. Nothing is
// drawn: every object is its collider and the game's own components.
public static class Dungeon
{
    // Legend: # wall, P pillar, ~ water, @ player, r rupee, k key, h heart, b bomb, B bow,
    // o boomerang, L laser gun, T triforce, < > ^ v doors to the room that way, D locked door,
    // S stairs down, s stairs up, and in a room that wakes when entered: E enemy, t trap,
    // = temporary door, K key shown when the room is cleared.
    // Column 0 is x = 16 and row 0 is y = 21; rooms are 16 by 11, the start room x 32-47, y 0-10.
    private static readonly string[] map =
    {
        "################################",
        "#..............##..............#",
        "#..............##..............#",
        "#......s.......##..............#",
        "#..............##..............#",
        "#..............##...........t..#",
        "#..............##..............#",
        "#..............##..............#",
        "#..............##..............#",
        "#..............##..............#",
        "#######################vv#######",
        "#######################^^#######################",
        "#..............##..............##..............#",
        "#..............##..............##..............#",
        "#..............##..............##.....E........#",
        "#..............><......P.~.....><=.............#",
        "#..............><..............><=....E........#",
        "#..............##...........S..##..............#",
        "#..............##bhkrr.@.BoL..T##..............#",
        "#..............##..............##.......K......#",
        "#..............##..............##..............#",
        "#######################D########################",
        "                      #r#",
        "                      ###",
    };
    private static readonly Dictionary<char, string> solids = new Dictionary<char, string>
    {
        { '#', "Wall" }, { 'P', "Pillar" }, { '~', "Water" }
    };
    private static readonly Dictionary<char, string> triggers = new Dictionary<char, string>
    {
        { 'r', "Rupee" }, { 'k', "Key" }, { 'h', "Heart" }, { 'b', "Bomb" }, { 'B', "Bow" },
        { 'o', "Boomerang" }, { 'L', "LaserGun" }, { 'T', "Triforce" }, { '<', "LeftDoor" },
        { '>', "RightDoor" }, { '^', "UpperDoor" }, { 'v', "LowerDoor" }, { 'S', "HiddenDoor" },
        { 's', "HiddenUpperDoor" }
    };
    private static Dictionary<(int, int), Transform> rooms;
    public static GameObject player;
    public static GameObject camera;

    public static void Load()
    {
        SceneManager.Register("Dungeon", Build);
        SceneManager.LoadScene("Dungeon");
        // One frame loads the scene, the next starts it.
        Engine.Frame(false);
        Engine.Frame(false);
    }

    private static void Build()
    {
        new GameObject("GameControl").AddComponent<GameControl>();
        camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        var cc = camera.AddComponent<CameraController>();
        rooms = new Dictionary<(int, int), Transform>();
        for (int row = 0; row < map.Length; row++)
            for (int col = 0; col < map[row].Length; col++)
                Place(map[row][col], new Vector3(16 + col, 21 - row, 0), cc);
        cc.player = player.transform;
        camera.transform.position = RoomCamera(player.transform.position);
    }

    private static void Place(char tile, Vector3 pos, CameraController cc)
    {
        if (solids.TryGetValue(tile, out string tag))
            Box(tag, pos, false, null);
        else if (triggers.TryGetValue(tile, out tag))
            Box(tag, pos, true, null);
        if (tile == 'S')
        {
            cc.stairs_player_position = pos + new Vector3(0, -2, 0);
            cc.stairs_camera_position = RoomCamera(pos);
        }
        else if (tile == 's')
        {
            cc.hidden_player_position = pos + new Vector3(0, -2, 0);
            cc.hidden_camera_position = RoomCamera(pos);
        }
        else if (tile == 'D')
        {
            // The door's own box reaches a tile into the room, so the player touches it before
            // its wall stops him.
            var door = Box("LockedDoor", pos + new Vector3(0, 0.5f, 0), false, null);
            door.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            Box("Wall", pos, false, door.transform);
        }
        else if (tile == '@')
            Player(pos, cc);
        else if (tile == 'E')
        {
            var enemy = Box("Enemy", pos, false, Room(pos, 1));
            enemy.SetActive(false);
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<HealthSystem>();
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<EnemyController>();
        }
        else if (tile == 't')
            Box("Trap", pos, false, Room(pos, 1)).SetActive(false);
        else if (tile == '=')
        {
            var door = new GameObject("TempDoor") { tag = "TempDoor" };
            door.transform.SetParent(Room(pos, 0));
            Box("Wall", pos, false, door.transform);
            door.SetActive(false);
        }
        else if (tile == 'K')
            Box("Key", pos, true, Room(pos, 2)).SetActive(false);
    }

    private static GameObject Box(string tag, Vector3 pos, bool trigger, Transform parent)
    {
        var obj = new GameObject(tag) { tag = tag };
        obj.transform.SetParent(parent);
        obj.transform.position = pos;
        obj.AddComponent<BoxCollider>().isTrigger = trigger;
        return obj;
    }

    // The room's ActivateRoom and its holders: 0 blocks, 1 enemies, 2 collectables.
    private static Transform Room(Vector3 pos, int holder)
    {
        var key = ((int)Math.Floor(pos.x / 16), (int)Math.Floor(pos.y / 11));
        if (!rooms.TryGetValue(key, out Transform room))
        {
            var obj = Box("Room", new Vector3(key.Item1 * 16 + 7.5f, key.Item2 * 11 + 5, 0), true, null);
            obj.GetComponent<BoxCollider>().size = new Vector3(16, 11, 1);
            foreach (string name in new[] { "Blocks", "Enemies", "Collectables" })
                new GameObject(name).transform.SetParent(obj.transform);
            Clips(obj.AddComponent<ActivateRoom>());
            rooms[key] = room = obj.transform;
        }
        return room.GetChild(holder);
    }

    private static Vector3 RoomCamera(Vector3 pos)
    {
        return new Vector3((float)Math.Floor(pos.x / 16) * 16 + 7.5f, (float)Math.Floor(pos.y / 11) * 11 + 6.65f, -11.1f);
    }

    private static void Player(Vector3 pos, CameraController cc)
    {
        player = Box("Link", pos, false, null);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<HealthSystem>();
        Clips(player.AddComponent<Inventory>());
        player.AddComponent<PlayerMovement>();
        var controller = player.AddComponent<PlayerController>();
        Clips(controller);
        controller.cc = cc;
        var attack = player.AddComponent<PlayerAttack>();
        Clips(attack);
        attack.bombPrefab = new GameObject("Bomb");
        // PlayerAttack's child order: sword, sword beam, arrow, each a child per Direction, then
        // the boomerang and the laser.
        Weapons<SwordController>("Sword");
        Weapons<ShootingSwordController>("SwordBeam");
        Weapons<ArrowController>("Arrows");
        Weapon<BoomerangController>(pos, player.transform);
        Weapon<LaserController>(pos, player.transform);
    }

    private static void Weapons<T>(string name) where T : WeaponController, new()
    {
        var holder = new GameObject(name);
        holder.transform.position = player.transform.position;
        holder.transform.SetParent(player.transform);
        for (var dir = Direction.Up; dir < Direction.Null; dir++)
            Weapon<T>(holder.transform.position + GridBasedMovement.DirToVec(dir), holder.transform);
    }

    private static void Weapon<T>(Vector3 pos, Transform parent) where T : WeaponController, new()
    {
        var weapon = Box("Untagged", pos, true, parent);
        weapon.AddComponent<Rigidbody>();
        weapon.AddComponent<T>();
        weapon.SetActive(false);
    }

    // Each AudioClip field gets a clip named after it.
    private static void Clips(Component c)
    {
        foreach (FieldInfo field in c.GetType().GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(c, new AudioClip(field.Name));
    }
}
