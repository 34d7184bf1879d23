/*
 * Public enum numbered from 1, so default(ValueKind), which is 0, matches no member.
 */
namespace App
{
    public enum ValueKind
    {
        OptionA = 1,
        OptionB = 2,
        OptionC = 3,
        OptionD = 4
    }
}
