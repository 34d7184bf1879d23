/*
 * Connection states numbered 0 to 3 in declaration order; Init comes after Connected.
 */
namespace Zennorio.Client.Enums
{
    public enum ChatConnectionStatusEnum
    {
        Disconnected,
        Connecting,
        Connected,
        Init
    }
}
