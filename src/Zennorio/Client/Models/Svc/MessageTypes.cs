/*
 * Five implicitly numbered kinds; an unset value reads as Failure.
 */
namespace Zennorio.Client.Models.Svc
{
    public enum MessageTypes
    {
        Failure,
        Information,
        Alert,
        Tip,
        Award
    }
}
