/*
 * Gathers the app-wide services behind one object, including logging, location, navigation,
 * session, storage, notifications, messaging, catalog and skins, with Initialize, Shutdown and
 * Restart for its lifecycle. IsOnline and MapPins are the only settable members, so callers can
 * flip the online flag and swap the pin controller; everything else is read-only.
 */
namespace App
{
    public interface IAppServices
    {
        bool IsOnline { get; set; }
        /// <summary>
        /// True when the services were created again within a running process.
        /// </summary>
        bool IsResuming { get; }
        void Initialize();
        void Shutdown();
        void Restart();
        /// <summary>
        /// Storage and Analytics share the ITelemetrySink type, so the property name, not the type,
        /// selects which one is used.
        /// </summary>
        ITelemetrySink Storage { get; }
        IPlayerProfile2 Profile { get; }
        ILogger Logger { get; }
        ILocationTracker Location { get; }
        IErrorReporter Errors { get; }
        INavigationService Navigation { get; }
        IUserSession Session { get; }
        IAnimationController Animations { get; }
        IStorageProvider Persistence { get; }
        IPropertyRaiser PropertyNotifier { get; }
        IZoneLoaderFactory ZoneLoaders { get; }
        ILocalNotifications Notifications { get; }
        ITelemetrySink Analytics { get; }
        IMessageBus Messages { get; }
        IDeviceInfo DeviceInfo { get; }
        /// <summary>
        /// MapPins is typed as a concrete base class rather than an interface, so any replacement
        /// must derive from MapPinControllerBase.
        /// </summary>
        MapPinControllerBase MapPins { get; set; }
        bool IsReady { get; }
        ChatServiceBase Chat { get; }
        ShooterGameHandler SyncLock { get; }
        IPlatformUserProvider PlatformUser { get; }
        ISkuCatalog Catalog { get; }
        bool IsDebug { get; }
        IRepositoryFactory Collections { get; }
        SkinManager Skins { get; }
    }
}
