/*
 * Creates a fresh ZoneNotifier on each call, with no shared state.
 */
namespace App;

internal class ZoneNotifierFactory : IZoneLoaderFactory
{
    public IZoneLoader Create()
    {
        return new ZoneNotifier();
    }
}
