/*
 * Names game item kinds numbered 0 to 3, with Unknown as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum GameItemEnum
    {
        Unknown = 0,
        ChatForeground = 1,
        ChatBackground = 2,
        ChatEmoticonPack = 3,
    }
}
