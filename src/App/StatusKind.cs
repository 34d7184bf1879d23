/*
 * Internal seven-member enum valued 0 to 6; unset values read as OptionA.
 */
namespace App
{
    internal enum StatusKind
    {
        OptionA = 0,
        OptionB = 1,
        OptionC = 2,
        OptionD = 3,
        OptionE = 4,
        OptionF = 5,
        OptionG = 6
    }
}
