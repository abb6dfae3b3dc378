/// <summary>
/// Keeps the defaults: speed 0 holds it in place for a quarter second, and walls don't hide it.
/// </summary>
public class SwordController : WeaponController
{
}
