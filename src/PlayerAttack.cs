/*
 * Turns key presses into attacks: X swings the sword and, at full health, also fires a sword beam,
 * while Z uses whatever Inventory reports as equipped. Each weapon is a child object found by
 * index, and its own children are per-direction copies picked by casting the facing Direction to
 * an int. A weapon counts as free when none of those copies is active. Bombs and arrows spend
 * inventory counts, and presses start DisableControl with 0.5 for the sword and 0.2 for the other
 * weapons, except when a bomb or arrow cannot be paid for.
 */
using UnityEngine;
using UnityEngine.UI; 

public class PlayerAttack : MonoBehaviour
{
    public GameObject bombPrefab;
    private GameObject sword;
    private GameObject shooting_sword;
    private GameObject arrow;
    private GameObject boomerang;
    private GameObject laser;
    private HealthSystem health_system;
    private PlayerMovement movement_system;
    private Animator animator;
    private Inventory inventory;
    public AudioClip sword_out_sound_clip;
    public AudioClip sword_beam_sound_clip;

    // Start is called before the first frame update
    void Start()
    {
        // Child order is fixed: sword, sword beam, arrow, boomerang, laser.
        sword = transform.GetChild(0).gameObject;
        shooting_sword = transform.GetChild(1).gameObject;
        arrow = transform.GetChild(2).gameObject;
        boomerang = transform.GetChild(3).gameObject;
        laser = transform.GetChild(4).gameObject;
        health_system = GetComponent<HealthSystem>();
        movement_system = GetComponent<PlayerMovement>();
        animator = GetComponent<Animator>();
        inventory = GetComponent<Inventory>();
    }

    // Update is called once per frame
    void Update()
    {
        bool use_sword = Input.GetKeyDown(KeyCode.X);
        bool use_weapon = Input.GetKeyDown(KeyCode.Z);
        Direction dir = movement_system.GetDirection();

        // Inputs are read first and then cleared when GameControl forbids control, so a press
        // during a lockout is dropped.
        if (!GameControl.instance.CanPlayerControl())
        {
            use_sword = false;
            use_weapon = false;
        }

        // The sword wins when X and Z go down in the same frame.
        if (use_sword)
        {
            UseSword(dir);
            animator.SetBool("InputX", !IsAvailable(sword));
            StartCoroutine(CoroutineUtility.DisableControl(0.5f));
        }
        else if (use_weapon)
        {
            string equipped = inventory.GetEquipped();

            if (equipped == "Bomb")
            {
                if (inventory.GetBombs() > 0) {
                    UseBomb();
                    StartCoroutine(CoroutineUtility.DisableControl(0.2f));
                }
            }
            else if (equipped == "Bow")
            {
                // Arrows cost one rupee each; in god mode GetRupees reports 99 and the -1 is
                // ignored, so shots are free.
                if (inventory.GetRupees() > 0) {
                    UseArrow(dir);
                    animator.SetBool("InputZ", !IsAvailable(arrow));
                    StartCoroutine(CoroutineUtility.DisableControl(0.2f));
                }
            }
            else if (equipped == "Boomerang")
            {
                UseBoomerang();
                StartCoroutine(CoroutineUtility.DisableControl(0.2f));
            }
            else if (equipped == "LaserGun")
            {
                UseLaser();
                StartCoroutine(CoroutineUtility.DisableControl(0.2f));
            }
        }
    }

    private void UseSword(Direction dir)
    {
        if (IsAvailable(sword))
        {
            AudioSource.PlayClipAtPoint(sword_out_sound_clip, Camera.main.transform.position);
            sword.transform.GetChild((int)dir).GetComponent<SwordController>().Activate();
        }
        // Checked apart from the sword, so one press can both swing and fire a beam when both
        // groups are idle.
        if (IsAvailable(shooting_sword) && health_system.IsFull())
        {
            AudioSource.PlayClipAtPoint(sword_beam_sound_clip, Camera.main.transform.position);
            shooting_sword.transform.GetChild((int)dir).GetComponent<ShootingSwordController>().Activate();
        }
    }

    private void UseArrow(Direction dir)
    {
        if (IsAvailable(arrow))
        {
            inventory.AddRupees(-1);
            AudioSource.PlayClipAtPoint(sword_out_sound_clip, Camera.main.transform.position);
            arrow.transform.GetChild((int)dir).GetComponent<ArrowController>().Activate();
        }
    }

    private void UseBoomerang()
    {
        // The boomerang is a single object rather than a direction group, so its availability is
        // its own active flag.
        if (!boomerang.activeSelf)
        {
            AudioSource.PlayClipAtPoint(sword_out_sound_clip, Camera.main.transform.position);
            boomerang.GetComponent<BoomerangController>().Activate();
        }
    }

    private void UseBomb()
    {
        // Spending the last bomb also drops Bomb from the loadout through Inventory.AddBomb.
        inventory.AddBomb(-1);
        Instantiate(bombPrefab, gameObject.transform.position, Quaternion.identity);
    }

    private void UseLaser()
    {
        laser.GetComponent<LaserController>().Activate();
    }

    /// <summary>
    /// ORs activeSelf over all children and negates the result; a weapon with no children counts as
    /// available.
    /// </summary>
    public bool IsAvailable(GameObject weapon)
    {
        bool isActive = false;
        for (int i = 0; i < weapon.transform.childCount; i++)
        {
            isActive |= weapon.transform.GetChild(i).gameObject.activeSelf;
        }
        return !isActive;
    }
}
