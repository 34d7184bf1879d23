/*
 * A two-state switch in which Off is 0 and therefore the default.
 */
namespace App
{
    public enum SwitchState
    {
        Off = 0,
        On = 1,
    }
}
