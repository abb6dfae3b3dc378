/*
 * Holds counts of rupees, keys and bombs, plus a weapon loadout of one equipped name and three
 * unequipped slots, with "None" marking an empty slot. God mode stashes the real loadout in the
 * _true copies and shows a full fixed loadout. It also reports 99 of every count and ignores any
 * negative change, and UnsetGodMod puts the stashed loadout back. Weapon pickups during god mode
 * go into the stashed copy, so they survive leaving it.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Saved real loadout while god mode is on; unused otherwise.
    /// </summary>
    private string[] Unequipped_true = {"None", "None", "None"};
    private string Equipped_true = "None";
    private string[] Unequipped = {"None", "None", "None"};
    private string Equipped = "None";
    public AudioClip equip_sound_clip;
    private int rupee_count = 0;
    private int key_count = 0;
    private int bomb_count = 0;
    private bool god_mode = false;
    /// <summary>
    /// Whether "Bomb" currently sits in the loadout; it follows bomb_count crossing between zero
    /// and positive.
    /// </summary>
    private bool unlockBomb = false;

    public void AddRupees(int num_rupees)
    {
        if (god_mode && num_rupees < 0)
            return;
        rupee_count += num_rupees;
    }
    public void AddKey(int num_keys)
    {
        if (god_mode && num_keys < 0)
            return;
        key_count += num_keys;
    }
    public void AddBomb(int num_bombs)
    {
        if (god_mode && num_bombs < 0)
            return;
        // The first positive gain adds the Bomb weapon, and a drop to exactly zero removes it,
        // e.g. having 1 and adding -1 leaves 0 and clears the slot holding "Bomb".
        if (num_bombs > 0 && !unlockBomb)
        {
            unlockBomb = true;
            GetWeapon("Bomb");
        }
        bomb_count += num_bombs;
        if (bomb_count == 0 && unlockBomb)
        {
            unlockBomb = false;
            DeWeapon("Bomb");
        }
    }

    public int GetRupees()
    {
        if (god_mode) return 99;
        return rupee_count;
    }
    public int GetKeys()
    {
        if (god_mode) return 99;
        return key_count;
    }
    public int GetBombs()
    {
        if (god_mode) return 99;
        return bomb_count;
    }

    public void SetGodMod()
    {
        // The guard makes repeated calls harmless; without it a second call would overwrite the
        // stash with the god-mode loadout.
        if (god_mode) return;

        god_mode = true;
        Unequipped_true[0] = Unequipped[0];
        Unequipped_true[1] = Unequipped[1];
        Unequipped_true[2] = Unequipped[2];
        Unequipped[0] = "Bow";
        Unequipped[1] = "Boomerang";
        Unequipped[2] = "LaserGun";
        Equipped_true = Equipped;
        Equipped = "Bomb";
    }
    public void UnsetGodMod()
    {
        if (!god_mode) return;

        god_mode = false;
        Unequipped[0] = Unequipped_true[0];
        Unequipped[1] = Unequipped_true[1];
        Unequipped[2] = Unequipped_true[2];
        Equipped = Equipped_true;
        if (bomb_count > 0 && !unlockBomb)
        {
            unlockBomb = true;
            GetWeapon("Bomb");
        }
    }

    public string GetEquipped()
    {
        return Equipped;
    }

    public string GetUnequipped(int i)
    {
        if (i < 0 || i >= Unequipped.Length)
            return "None";
        return Unequipped[i];
    }

    public void Equip(int i)
    {
        if (i < 0 || i >= Unequipped.Length)
            return;

        AudioSource.PlayClipAtPoint(equip_sound_clip, Camera.main.transform.position);
        string tmp = Equipped;
        // Swaps slot i with the equipped name, e.g. equipped "Bow" and slot 1 "Bomb" become
        // equipped "Bomb" and slot 1 "Bow"; a "None" slot is swapped in the same way.
        Equipped = Unequipped[i];
        Unequipped[i] = tmp;
    }

    public void GetWeapon(string weapon)
    {
        if (god_mode)
        {
            if (Equipped_true == "None")
            {
                Equipped_true = weapon;
                return;
            }
            for (int i = 0; i < Unequipped_true.Length; i++)
            {
                if (Unequipped_true[i] == "None")
                {
                    Unequipped_true[i] = weapon;
                    return;
                }
            }
        }
        else
        {
            if (Equipped == "None")
            {
                Equipped = weapon;
                return;
            }
            for (int i = 0; i < Unequipped.Length; i++)
            {
                if (Unequipped[i] == "None")
                {
                    Unequipped[i] = weapon;
                    return;
                }
            }
        }
    }

    public void DeWeapon(string weapon)
    {
        // Only the live loadout is searched, and only the first match is cleared.
        if (Equipped == weapon)
        {
            Equipped = "None";
            return;
        }
        for (int i = 0; i < Unequipped.Length; i++)
        {
            if (Unequipped[i] == weapon)
            {
                Unequipped[i] = "None";
                return;
            }
        }
    }
}
