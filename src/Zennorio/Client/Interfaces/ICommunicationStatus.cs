/*
 * One read-write IsCommunicating flag that implementers expose to callers.
 */
namespace Zennorio.Client.Interfaces
{
    public interface ICommunicationStatus
    {
        bool IsCommunicating { get; set; }
    }
}
