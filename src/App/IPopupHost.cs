/*
 * Exposes one getter-only OverlayHost that implementers provide as the popup container.
 */
namespace App
{
    public interface IPopupHost
    {
        OverlayHost PopupContainer { get; }
    }
}
