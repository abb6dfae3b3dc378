/*
 * Handles the player's contact events and health outcomes on top of the inherited
 * CharacterController base. Trigger contacts are dispatched by tag: pickups feed Inventory or
 * HealthSystem and are destroyed, and weapon pickups pass their tag as the weapon name. Door tags
 * hand off to the camera controller, and the Triforce ends the stage with a delayed reload. Solid
 * collisions deal contact damage from enemies and spend keys on locked doors, while Update mirrors
 * GameControl's god-mode flag into Inventory and HealthSystem every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : CharacterController
{
    public AudioClip stairs_over_sound_clip;
    public AudioClip game_over_sound_clip;
    public AudioClip door_unlock_sound_clip;
    public AudioClip attacked_sound_clip;
    public AudioClip danger_sound_clip;
    public AudioClip rupee_collection_sound_clip;
    public AudioClip key_collection_sound_clip;
    public AudioClip heart_collection_sound_clip;
    public AudioClip bomb_collection_sound_clip;
    public AudioClip victory_sound_clip;
    private Inventory inventory;
    private PlayerMovement movement_system;
    public CameraController cc;
    private Animator animator;
    /// <summary>
    /// With the default max of 3, six enemy touches empty health.
    /// </summary>
    private float contact_damage = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        health_system = GetComponent<HealthSystem>();
        inventory = GetComponent<Inventory>();
        movement_system = GetComponent<PlayerMovement>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame; Inventory's guards make repeats harmless, while HealthSystem.SetGodMod
        // refills health on each frame the flag stays on.
        if (GameControl.instance.godMode)
        {
            inventory.SetGodMod();
            health_system.SetGodMod();
        }
        else if (!GameControl.instance.godMode)
        {
            inventory.UnsetGodMod();
            health_system.SetInvincibility(false);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        var obj = collider.gameObject;
        if (obj.tag == "Rupee")
        {
            inventory.AddRupees(1);
            Destroy(obj);
            AudioSource.PlayClipAtPoint(rupee_collection_sound_clip, Camera.main.transform.position);
        }
        else if (obj.tag == "Key")
        {
            inventory.AddKey(1);
            Destroy(obj);
            AudioSource.PlayClipAtPoint(key_collection_sound_clip, Camera.main.transform.position);
        }
        else if (obj.tag == "Heart")
        {
            health_system.Cure(1);
            Destroy(obj);
            AudioSource.PlayClipAtPoint(heart_collection_sound_clip, Camera.main.transform.position);
        }
        else if (obj.tag == "Bomb")
        {
            inventory.AddBomb(1);
            Destroy(obj);
            AudioSource.PlayClipAtPoint(bomb_collection_sound_clip, Camera.main.transform.position);
        }
        else if (obj.tag == "Bow" || obj.tag == "Boomerang" || obj.tag == "LaserGun")
        {
            // The pickup's tag doubles as the weapon name stored in the loadout.
            inventory.GetWeapon(obj.tag);
            Destroy(obj);
            AudioSource.PlayClipAtPoint(rupee_collection_sound_clip, Camera.main.transform.position);
            // Destroy only takes effect at the end of the frame, so the tag is still readable
            // here.
            if (obj.tag == "LaserGun")
                GameControl.inOldStage = false;
        }
        else if (obj.tag == "Triforce")
        {
            Destroy(obj);
            AudioSource.PlayClipAtPoint(victory_sound_clip, Camera.main.transform.position);
            // The victory pose and the control lock share the same 2.0 delay as the reload.
            GameControl.inOldStage = true;
            animator.SetBool("Victory", true);
            StartCoroutine(CoroutineUtility.DisableControl(2.0f));
            StartCoroutine(CoroutineUtility.DelayReload(2.0f));
        }
        else if (obj.tag == "LeftDoor")
        {
            cc.TriggerLeftDoor();
        }
        else if (obj.tag == "RightDoor")
        {
            cc.TriggerRightDoor();
        }
        else if (obj.tag == "UpperDoor")
        {
            cc.TriggerUpperDoor();
        }
        else if (obj.tag == "LowerDoor")
        {
            cc.TriggerLowerDoor();
        }
        else if (obj.tag == "HiddenDoor")
        {
            cc.TriggerHiddenDoor();
            AudioSource.PlayClipAtPoint(stairs_over_sound_clip, Camera.main.transform.position);
        }
        else if (obj.tag == "HiddenUpperDoor")
        {
            cc.TriggerHiddenUpperDoor();
            AudioSource.PlayClipAtPoint(stairs_over_sound_clip, Camera.main.transform.position);
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        var obj = collision.collider.gameObject;
        // No damage while GameControl reports protection or no control; TakeDamage starts both for
        // 0.5 after a hit the player survives.
        if (obj.tag == "Enemy" && !GameControl.instance.PlayerOnProtect() && GameControl.instance.CanPlayerControl())
        {
            // Knockback goes opposite the facing direction, not away from the enemy, e.g. facing
            // Right pushes the player Left.
            Direction dir = GridBasedMovement.GetOpposite(movement_system.GetDirection());
            TakeDamage(dir, contact_damage);
        }

        // In god mode GetKeys reports 99 and the -1 is ignored, so locked doors open without using
        // keys.
        if (obj.tag == "LockedDoor" && inventory.GetKeys() > 0)
        {
            inventory.AddKey(-1);
            // Removing only the collider opens the door in place; children tagged Wall are hidden
            // and every other child is shown.
            Destroy(obj.GetComponent<BoxCollider>());
            foreach (Transform child in obj.transform)
            {
                if (child.tag == "Wall")
                    child.gameObject.SetActive(false);
                else child.gameObject.SetActive(true);
            }
            AudioSource.PlayClipAtPoint(door_unlock_sound_clip, Camera.main.transform.position);
        }
    }

    public override void TakeDamage(Direction dir, float hurt)
    {
        // Knockback is set before damage is applied, so it happens even when invincibility leaves
        // health unchanged.
        movement_system.SetKnocked(dir);
        health_system.Damage(hurt);
        AudioSource.PlayClipAtPoint(attacked_sound_clip, Camera.main.transform.position);
        // On death no lockout or flashing is started, and GameControl.Die takes over.
        if (health_system.IsDead())
        {
            AudioSource.PlayClipAtPoint(game_over_sound_clip, Camera.main.transform.position);
            GameControl.instance.Die();
        }
        else
        {
            StartCoroutine(CoroutineUtility.DisableControl(0.5f));
            StartCoroutine(CoroutineUtility.ProtectPlayer(0.5f));
            StartCoroutine(CoroutineUtility.Shine(this.sprite, 0.5f));
        }
    }
    public void HitByWallMaster(float hurt)
    {
        // Unlike TakeDamage there is no knockback or protection. A hit the player survives instead
        // moves them to a fixed position and pans the camera to a fixed point over 2.0, with
        // control locked for the same time.
        health_system.Damage(hurt);
        AudioSource.PlayClipAtPoint(attacked_sound_clip, Camera.main.transform.position);
        if (health_system.IsDead())
        {
            AudioSource.PlayClipAtPoint(game_over_sound_clip, Camera.main.transform.position);
            GameControl.instance.Die();
        }
        else
        {
            transform.position = new Vector3(35.5f, 1.5f, 0);
            StartCoroutine(CoroutineUtility.MoveObjectOverTime(cc.transform, cc.transform.position, 
                new Vector3(39.5f, 6.65f, -11.1f), 2.0f));
            StartCoroutine(CoroutineUtility.DisableControl(2.0f));
        }
    }
}
