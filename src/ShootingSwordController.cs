/// <summary>
/// Same flight as the arrow: 10 units a second, 2 seconds, stops at an enemy.
/// </summary>
public class ShootingSwordController : WeaponController
{
    public ShootingSwordController()
    {
        speed = 10;
        life_time = 2;
        stops_at_enemy = true;
    }
}
