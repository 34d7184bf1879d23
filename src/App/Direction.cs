/*
 * Four members valued 0 to 3; an unset Direction reads as OptionA.
 */
namespace App
{
    internal enum Direction
    {
        OptionA = 0,
        OptionB = 1,
        OptionC = 2,
        OptionD = 3
    }
}
