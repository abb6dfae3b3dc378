/*
 * Runs a room encounter: entering with the object tagged "Link" wakes the room's enemies and traps
 * and shuts its temporary doors, and leaving puts them back to sleep. Once the enemy group has no
 * children left, the hidden collectables appear and the temporary doors open, and this happens
 * only once per room. Start caches three child groups by position, so the room's children must be
 * ordered blocks, enemies, collectables.
 */
using UnityEngine;

public class ActivateRoom : MonoBehaviour
{
    private GameObject blocks;
    private GameObject enemies;
    private GameObject collectables;
    /// <summary>
    /// Set after the first clear; it stops the reward from repeating and keeps TempDoor blocks from
    /// closing on later entries.
    /// </summary>
    private bool rewardGiven;
    public AudioClip drop_sound_clip;
    public AudioClip door_sound_clip;

    // Start is called before the first frame update
    void Start()
    {
        // Child indexes are fixed: 0 holds wall and door blocks, 1 the enemies and traps, 2 the
        // rewards kept inactive until the room is cleared.
        blocks = transform.GetChild(0).gameObject;
        enemies = transform.GetChild(1).gameObject;
        collectables = transform.GetChild(2).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // This counts children, not active ones, so inactive enemies still hold back the reward,
        // and a room whose enemy group starts empty grants it on its first frame.
        if (enemies.transform.childCount == 0 && !rewardGiven)
        {
            foreach (Transform child in collectables.transform)
            {
                if (!child.gameObject.activeSelf)
                {
                    AudioSource.PlayClipAtPoint(drop_sound_clip, Camera.main.transform.position);
                    child.gameObject.SetActive(true);
                }
            }
            rewardGiven = true;
            foreach (Transform child in blocks.transform)
            {
                if (child.tag == "TempDoor")
                {
                    AudioSource.PlayClipAtPoint(door_sound_clip, Camera.main.transform.position);
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // Entering wakes enemies and traps, respawns those with an EnemyController, and closes
        // every TempDoor block unless the room is already cleared.
        if (coll.gameObject.tag == "Link")
        {
            foreach (Transform child in enemies.transform)
            {
                if (child.tag == "Enemy" || child.tag == "Trap")
                {
                    child.gameObject.SetActive(true);
                    if (child.GetComponent<EnemyController>() != null)
                    {
                        child.GetComponent<EnemyController>().Respawn();
                    }
                }
            }
            foreach (Transform child in blocks.transform)
            {
                if (child.tag == "TempDoor" && !rewardGiven)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "Link")
        {
            foreach (Transform child in enemies.transform)
            {
                if (child.tag == "Enemy" || child.tag == "Trap")
                {
                    child.gameObject.SetActive(false);
                }
            }
            foreach (Transform child in blocks.transform)
            {
                if (child.tag == "TempDoor")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
}
