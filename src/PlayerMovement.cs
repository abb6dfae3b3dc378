/*
 * Moves the player each frame by either a knockback step or a walk step built from raw axis input,
 * applied straight to the Rigidbody's transform. Input is reduced to one axis and the facing
 * direction is updated, with a grid correction on turns. Any input component heading into a wall
 * closer than 0.01 is clamped out.
 */
using UnityEngine;

public class PlayerMovement : MovementSystem
{
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        agent_direction = Direction.Down;
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 velocity = Vector3.zero;
        // Knockback replaces walking entirely until knock_direction returns to Null.
        if (knock_direction != Direction.Null)
            velocity = KnockBack();
        else
            velocity = Walk();
        
        rb.transform.position += velocity;
    }

    private Vector3 GetInput()
    {
        float input_x = Input.GetAxisRaw("Horizontal");
        float input_y = Input.GetAxisRaw("Vertical");

        if (!GameControl.instance.CanPlayerControl())
        {
            input_x = 0;
            input_y = 0;
        }

        // Diagonal input keeps the vertical part unless a wall blocks it, e.g. (1, 1) becomes (0,
        // 1), but with a wall above it becomes (1, 0).
        if (input_y != 0 && input_x != 0)
        {
            if (GetDistToWall(Direction.Up) < 0.01f)
                input_y = Mathf.Min(0, input_y);
            if (GetDistToWall(Direction.Down) < 0.01f)
                input_y = Mathf.Max(0, input_y);

            if (input_y != 0)
                input_x = 0;

            animator.SetFloat("HorizontalInput", input_x);
            animator.SetFloat("VerticalInput", input_y);

            var dir = GridBasedMovement.VecToDir(new Vector3(input_x, input_y, 0));

            // The correction is added while agent_direction still holds the old facing, before the
            // new one is stored.
            if (IsTurning(dir))
                rb.transform.position += GridCorrection();

            if (dir != Direction.Null)
                agent_direction = dir;

            if (GetDistToWall(Direction.Right) < 0.01f)
                input_x = Mathf.Min(0, input_x);
            if (GetDistToWall(Direction.Left) < 0.01f)
                input_x = Mathf.Max(0, input_x);
        }
        else
        {
            animator.SetFloat("HorizontalInput", input_x);
            animator.SetFloat("VerticalInput", input_y);
            var dir = GridBasedMovement.VecToDir(new Vector3(input_x, input_y, 0));

            if (IsTurning(dir))
                rb.transform.position += GridCorrection();

            if (dir != Direction.Null)
                agent_direction = dir;

            // Facing updates before these clamps, so pushing into a wall still turns the player.
            if (GetDistToWall(Direction.Up) < 0.01f)
                input_y = Mathf.Min(0, input_y);
            if (GetDistToWall(Direction.Down) < 0.01f)
                input_y = Mathf.Max(0, input_y);
            if (GetDistToWall(Direction.Right) < 0.01f)
                input_x = Mathf.Min(0, input_x);
            if (GetDistToWall(Direction.Left) < 0.01f)
                input_x = Mathf.Max(0, input_x);
        }
        
        return new Vector3(input_x, input_y, 0);
    }

    private Vector3 Walk()
    {
        return GetInput() * walk_speed * Time.deltaTime;
    }

    private float GetDistToWall(Direction dir)
    {
        if (dir == Direction.Up || dir == Direction.Down)
        {
            Vector3 left = transform.position;
            Vector3 right = transform.position;
            Vector3 centre = transform.position;
            
            // When facing sideways, the up/down probes are spread along the facing axis: one a
            // collider_width_def behind, one ahead, and one half that behind. When facing up or
            // down, all three start at the centre.
            if (GridBasedMovement.IsHorizontal(agent_direction))
            {
                left -= collider_width_def * GridBasedMovement.DirToVec(agent_direction);
                right += collider_width_def * GridBasedMovement.DirToVec(agent_direction);
                centre -= collider_width_def * GridBasedMovement.DirToVec(agent_direction) / 2;
            }

            float dist_left = GetRayCastDistance(left, dir);
            float dist_right = GetRayCastDistance(right, dir);
            float dist_centre = GetRayCastDistance(centre, dir);

            // A hit on only the trailing probe is ignored, e.g. left 0.005, centre 0.5, right 0.5
            // returns 0.5 and movement continues; otherwise the nearer of left and right wins.
            if (dist_left < dist_centre && dist_left < 0.01f)
                return Mathf.Max(dist_left, dist_right);
            else
                return Mathf.Min(dist_left, dist_right);
        }

        return GetRayCastDistance(transform.position, dir);
    }
}
