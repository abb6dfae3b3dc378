/*
 * Game-wide state reached through the static instance that Awake sets: god mode, flipped by the 1
 * key, and the lock counts that CoroutineUtility raises and lowers.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public static GameControl instance;
    public static bool inOldStage;
    public bool godMode;
    // Counts of the CoroutineUtility timers still running.
    internal int control_locks;
    internal int protect_locks;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
            godMode = !godMode;
    }

    public bool CanPlayerControl()
    {
        return control_locks == 0;
    }

    public bool PlayerOnProtect()
    {
        return protect_locks > 0;
    }

    /// <summary>
    /// Both coroutines last 2 seconds, so control stays locked until the reload.
    /// </summary>
    public void Die()
    {
        StartCoroutine(CoroutineUtility.DisableControl(2.0f));
        StartCoroutine(CoroutineUtility.DelayReload(2.0f));
    }
}
