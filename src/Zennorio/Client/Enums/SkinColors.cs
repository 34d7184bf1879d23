/*
 * Color slots numbered implicitly after the explicit Unknown 0 and Swarm1 2, so each later value
 * depends on declaration order.
 */
namespace Zennorio.Client.Enums
{
    public enum SkinColors
    {
        Unknown = 0,
        Transparent,
        Swarm1 = 2,
        Legion1,
        Faceless1,
        Swarm2,
        Legion2,
        Faceless2,
        Primary1,
        Primary2,
        Primary3,
        Primary4,
        Secondary1,
        Secondary2,
        Secondary3,
        Secondary4,
        Foreground1,
        Foreground2,
        Foreground3,
        Background1,
        Background2,
        Background3,
        Alert1,
        Alert2,
        Success,
        Mask,
        BotBar,
        EnergyBar,
        Gold,
        Disabled,
        DisabledBackground,
        Tapper,
        Highlight,
        Action1,
        Primary6,
        SuccessLight,
        /// <summary>
        /// Unclaimed1 is 36; adding or moving a member above it shifts its value and the values of
        /// the members below.
        /// </summary>
        Unclaimed1,
    }
}
