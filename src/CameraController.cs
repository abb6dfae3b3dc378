/*
 * Moves the player and camera between rooms. A door method pushes the player door_step tiles
 * through the doorway at once, then slides the camera one room over in pan_time seconds with
 * control locked; the hidden-door methods jump both at once, with no lock, to positions Dungeon
 * filled in from the stairs tiles.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;
    public Vector3 hidden_player_position;
    public Vector3 hidden_camera_position;
    public Vector3 stairs_player_position;
    public Vector3 stairs_camera_position;
    private float room_width = 16;
    private float room_height = 11;
    // Far enough to cross both rooms' walls and clear the new room's own door trigger.
    private float door_step = 5;
    private float pan_time = 1.0f;

    public void TriggerLeftDoor()
    {
        Pan(Direction.Left);
    }

    public void TriggerRightDoor()
    {
        Pan(Direction.Right);
    }

    public void TriggerUpperDoor()
    {
        Pan(Direction.Up);
    }

    public void TriggerLowerDoor()
    {
        Pan(Direction.Down);
    }

    public void TriggerHiddenDoor()
    {
        // hidden_* comes from the 's' tile and stairs_* from the 'S' tile, each two tiles below
        // it.
        player.position = hidden_player_position;
        transform.position = hidden_camera_position;
    }

    public void TriggerHiddenUpperDoor()
    {
        player.position = stairs_player_position;
        transform.position = stairs_camera_position;
    }

    private void Pan(Direction dir)
    {
        Vector3 step = GridBasedMovement.DirToVec(dir);
        player.position += step * door_step;
        // For example, leaving the start room to the left, a player at x 32 lands at x 27 and the
        // camera slides from x 39.5 to 23.5.
        Vector3 target = transform.position + new Vector3(step.x * room_width, step.y * room_height, 0);
        StartCoroutine(CoroutineUtility.MoveObjectOverTime(transform, transform.position, target, pan_time));
        StartCoroutine(CoroutineUtility.DisableControl(pan_time));
    }
}
