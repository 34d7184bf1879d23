/*
 * Three strings for a platform user; unlike its neighbours it does not derive from
 * StorageModelBase.
 */
namespace Zennorio.Client.Models.Storage
{
    public class PlatformUserState
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string LastConnectAttemptFailure { get; set; }
    }
}
