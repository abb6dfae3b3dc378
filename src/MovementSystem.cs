/*
 * Abstract Unity base for grid-aligned movement that gives derived classes per-frame displacement
 * helpers and shared direction, knockback and can_move state. SetKnocked arms a timed knockback,
 * and each KnockBack call then returns one frame's step until the timer runs out or a Wall, Pillar
 * or Water collider is too close. The Rigidbody is fetched in Start, so GridCorrection relies on
 * Start having run.
 */
using UnityEngine;

public abstract class MovementSystem : MonoBehaviour
{
    protected Rigidbody rb;
    protected float walk_speed = 4f;
    protected float knock_speed = 8f;
    protected float knock_counter;
    protected float knock_time = 0.3f;
    protected Direction agent_direction = Direction.Null;
    protected Direction knock_direction = Direction.Null;
    //可以移動的最短距離
    protected float collider_width_def = 0.495f;
    protected float collider_width_up = 0.1f;
    protected bool can_move = true;
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    protected float GetRayCastDistance(Vector3 ray_source, Direction dir)
    {
        float d = collider_width_def;
        if(dir == Direction.Up)
        {
            d = collider_width_up;
        }
        //射線重疊或相碰可處理
        //射線不相碰代替值
        float ray_d = 15;
        Ray ray = new Ray(ray_source, GridBasedMovement.DirToVec(dir));
        
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            if (hit.collider.tag == "Wall" || hit.collider.tag == "Pillar" || hit.collider.tag == "Water")
            {
                // The clearance is the hit distance minus the collider half-width, e.g. a wall 2
                // units ahead gives 2 - 0.495 = 1.505.
                ray_d = hit.distance - d; 
            }
        }
        
        return ray_d;
    }
    protected Vector3 KnockBack()
    {
        float ray_d = GetRayCastDistance(transform.position, knock_direction);
        // Clearing the state here makes later calls return zero until SetKnocked is called again.
        if (knock_counter <= 0 || ray_d < 0.01f)
        {
            knock_counter = 0;
            knock_direction = Direction.Null;
            return Vector3.zero;
        }
        // At knock_speed 8 over knock_time 0.3 s, a full knockback covers about 2.4 units.
        float distance = knock_speed * Time.deltaTime;
        knock_counter -= Time.deltaTime;
        return GridBasedMovement.DirToVec(knock_direction) * distance;
    }
    protected bool IsTurning(Direction new_dir)
    {
        if (GridBasedMovement.IsVertical(agent_direction))
        {
            return GridBasedMovement.IsHorizontal(new_dir);
        }
        return GridBasedMovement.IsVertical(new_dir);
    }
    protected Vector3 GridCorrection()
    {
        float dx = 0;
        float dy = 0;
        if (GridBasedMovement.IsHorizontal(agent_direction))
        {
            // Snaps to the nearest half unit, e.g. x = 3.3 doubles to 6.6, rounds to 7, halves to
            // 3.5, so dx = 0.2.
            dx = Mathf.Round(rb.transform.position.x * 2.0f) / 2.0f - transform.position.x;
        }
        else if (GridBasedMovement.IsVertical(agent_direction))
        {
            dy = Mathf.Round(rb.transform.position.y * 2.0f) / 2.0f - transform.position.y;
        }
        return new Vector3(dx, dy);
    }
    public void SetKnocked(Direction dir)
    {
        knock_direction = dir;
        knock_counter = knock_time;
    }
    public Direction GetDirection()
    {
        return agent_direction;
    }
    public void SetCanMove(bool status)
    {
        can_move = status;
    }

}
