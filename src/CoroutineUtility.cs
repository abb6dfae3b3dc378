/*
 * Timed coroutines started on a MonoBehaviour: two hold a GameControl lock count up for a while,
 * one blinks a sprite, one reloads the active scene after a delay, and one slides a transform.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CoroutineUtility
{
    public static IEnumerator DisableControl(float time)
    {
        GameControl control = GameControl.instance;
        // A count, not a flag, so overlapping locks each end on their own time.
        control.control_locks++;
        yield return new WaitForSeconds(time);
        control.control_locks--;
    }

    public static IEnumerator ProtectPlayer(float time)
    {
        GameControl control = GameControl.instance;
        control.protect_locks++;
        yield return new WaitForSeconds(time);
        control.protect_locks--;
    }

    public static IEnumerator Shine(SpriteRenderer sprite, float time)
    {
        // Flips every frame: a 1 second shine at 60 frames a second toggles 60 times, then the
        // sprite is left shown.
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            sprite.enabled = !sprite.enabled;
            yield return null;
        }
        sprite.enabled = true;
    }

    public static IEnumerator DelayReload(float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static IEnumerator MoveObjectOverTime(Transform target, Vector3 from, Vector3 to, float time)
    {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            target.position = Vector3.Lerp(from, to, t / time);
            yield return null;
        }
        // The loop stops before t reaches time, so this lands exactly on the end point.
        target.position = to;
    }
}
