/*
 * Internal five-member enum valued 0 to 4; unset values read as OptionA.
 */
namespace App
{
    internal enum PanelSide
    {
        OptionA = 0,
        OptionB = 1,
        OptionC = 2,
        OptionD = 3,
        OptionE = 4
    }
}
