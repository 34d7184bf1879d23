/*
 * Groups game status values by numeric range: the 10s for connecting, the 20s before battle, 100
 * to 108 for battle events, 200 for game over, and the 300s for Expired, Rejected and Help.
 */
namespace Zennorio.Client.Enums
{
    public enum GameStatusEnum
    {
        None = 0,
        Connecting = 10,
        Connected = 11,
        Waiting = 20,
        PreBattle = 21,
        Countdown = 22,
        EnemyPreAppear = 100,
        EnemyAppear = 101,
        EnemyPreFire = 102,
        EnemyFire = 103,
        PlayerWeaponDisabled = 104,
        PlayerTakeDamage = 105,
        EnemyHide = 106,
        EnemyDead = 107,
        ShowNextLevel = 108,
        GameOver = 200,
        Expired = 300,
        Rejected = 301,
        Help = 302,
    }
}
