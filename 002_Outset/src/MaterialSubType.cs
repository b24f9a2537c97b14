/// <summary>
/// Material subtypes: codes 1 to 5 are gear pieces. Each of four gun families then takes six
/// consecutive codes in the order Stock, Body, Aim, Point, Clip, Bullet: Assault 6–11, Sniper
/// 12–17, Shotgun 18–23, Marine 24–29.
/// </summary>
public enum MaterialSubType
{
    Helmet = 1,
    Armor = 2,
    Uniform = 3,
    Gloves = 4,
    Boots = 5,
    AssaultGunStock = 6,
    AssaultGunBody = 7,
    AssaultGunAim = 8,
    AssaultGunPoint = 9,
    AssaultGunClip = 10,
    AssaultGunBullet = 11,
    SniperGunStock = 12,
    SniperGunBody = 13,
    SniperGunAim = 14,
    SniperGunPoint = 15,
    SniperGunClip = 16,
    SniperGunBullet = 17,
    ShotgunGunStock = 18,
    ShotgunGunBody = 19,
    ShotgunGunAim = 20,
    ShotgunGunPoint = 21,
    ShotgunGunClip = 22,
    ShotgunGunBullet = 23,
    MarineGunStock = 24,
    MarineGunBody = 25,
    MarineGunAim = 26,
    MarineGunPoint = 27,
    MarineGunClip = 28,
    MarineGunBullet = 29,
}
