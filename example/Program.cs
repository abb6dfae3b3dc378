using System;
using System.Collections.Generic;
using UnityEngine;

// Does the engine's part: loads the dungeon, plays frames from typed commands, one a line, and
// prints what the screen would show after each.
public static class Program
{
    private static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow },
        { "right", KeyCode.RightArrow }, { "x", KeyCode.X }, { "z", KeyCode.Z }, { "1", KeyCode.Alpha1 }
    };

    public static void Main()
    {
        Dungeon.Load();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    // Keys held for a number of frames (one if none is given, a key down on the first), "wait N",
    // or the public calls "equip SLOT" and "wallmaster HURT".
    public static string Run(string line)
    {
        var words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (words.Count == 2 && words[0] == "equip" && int.TryParse(words[1], out int slot))
            Dungeon.player.GetComponent<Inventory>().Equip(slot);
        else if (words.Count == 2 && words[0] == "wallmaster" && float.TryParse(words[1], out float hurt))
            Dungeon.player.GetComponent<PlayerController>().HitByWallMaster(hurt);
        else
        {
            if (words.Count > 1 && int.TryParse(words[^1], out int frames))
                words.RemoveAt(words.Count - 1);
            else
                frames = 1;
            var held = new List<KeyCode>();
            foreach (string word in words)
            {
                if (keys.TryGetValue(word, out KeyCode key))
                    held.Add(key);
                else if (word != "wait")
                    return $"unknown word '{word}': line skipped";
            }
            for (int i = 0; i < frames; i++)
                Engine.Frame(i == 0, held.ToArray());
        }
        return Screen();
    }

    public static string Screen()
    {
        var health = Dungeon.player.GetComponent<HealthSystem>();
        var inventory = Dungeon.player.GetComponent<Inventory>();
        var facing = Dungeon.player.GetComponent<PlayerMovement>().GetDirection();
        return $"player {Dungeon.player.transform.position} {facing} | health {health.GetHealth()}/{health.GetMaxHealth()}"
            + $" | rupees {inventory.GetRupees()} keys {inventory.GetKeys()} bombs {inventory.GetBombs()}"
            + $" | weapon {inventory.GetEquipped()} [{inventory.GetUnequipped(0)}, {inventory.GetUnequipped(1)}, {inventory.GetUnequipped(2)}]"
            + $" | camera {Dungeon.camera.transform.position} | god {(GameControl.instance.godMode ? "on" : "off")}";
    }
}
