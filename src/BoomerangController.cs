using UnityEngine;

public class BoomerangController : WeaponController
{
    public BoomerangController()
    {
        speed = 8;
        life_time = 1;
    }

    // Out for the first half of its flight, back to the player for the second.
    protected override float Travel(float time)
    {
        return life_time / 2 - Mathf.Abs(life_time / 2 - time);
    }

    // It turns back at a wall, from where it is.
    protected override void HitWall()
    {
        if (timer < life_time / 2)
            timer = life_time - timer;
    }
}
