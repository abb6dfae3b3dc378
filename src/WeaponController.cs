using UnityEngine;

// Shared by the player's weapons: Activate shows the weapon along the player's facing, and it
// hides itself, back in its place, when its time is up or it stops at a wall or an enemy.
public abstract class WeaponController : MonoBehaviour
{
    protected float damage = 1;
    protected float speed = 0;
    protected float life_time = 0.25f;
    protected bool stops_at_enemy = false;
    protected float timer;
    private Direction direction;
    private Vector3 start_position;

    void Awake()
    {
        start_position = transform.localPosition;
    }

    public void Activate()
    {
        direction = GetComponentInParent<PlayerMovement>().GetDirection();
        timer = 0;
        gameObject.SetActive(true);
    }

    // How far along its direction the weapon is after this long, in units of speed.
    protected virtual float Travel(float time)
    {
        return time;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= life_time)
            Hide();
        else
            transform.localPosition = start_position + GridBasedMovement.DirToVec(direction) * speed * Travel(timer);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Enemy")
        {
            coll.GetComponent<CharacterController>().TakeDamage(direction, damage);
            if (stops_at_enemy)
                Hide();
        }
        else if (coll.tag == "Wall")
        {
            HitWall();
        }
    }

    // A weapon in flight stops at a wall.
    protected virtual void HitWall()
    {
        if (speed > 0)
            Hide();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        transform.localPosition = start_position;
    }
}
