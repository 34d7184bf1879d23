/*
 * Declares an empty internal class named MissionFamilyEnum, with no members or values.
 */
namespace Zennorio.Client.Enums

{
    class MissionFamilyEnum
    {
    }
}
