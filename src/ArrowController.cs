/// <summary>
/// Flies 10 units a second for 2 seconds, stopping at an enemy.
/// </summary>
public class ArrowController : WeaponController
{
    public ArrowController()
    {
        speed = 10;
        life_time = 2;
        stops_at_enemy = true;
    }
}
