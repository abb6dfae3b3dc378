// The beam goes through enemies and stops at a wall.
public class LaserController : WeaponController
{
    public LaserController()
    {
        speed = 20;
        life_time = 1;
    }
}
