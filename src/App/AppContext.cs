namespace App
{
    /// <summary>
    /// The app-wide hub, set up once by MainActivity.OnCreate through Initialize(...): the platform
    /// services, the shared game state, the server API clients and the walkthrough host.
    /// </summary>
    internal static class AppContext
    {
        /// <summary>
        /// The platform services container (a ServiceContainer3).
        /// </summary>
        internal static IAppServices Services { get; private set; }

        /// <summary>
        /// The shared screen view models.
        /// </summary>
        internal static AppServices GameState { get; private set; }

        /// <summary>
        /// The server API clients, all sharing the connection given to Initialize(...).
        /// </summary>
        internal static ServiceContainer2 Api { get; private set; }

        /// <summary>
        /// The walkthrough host (a ServiceContainer).
        /// </summary>
        internal static IWalkthroughHost Tutorial { get; private set; }

        /// <summary>
        /// When false, the object tracker records no instances and no method timings.
        /// </summary>
        internal static bool TrackingEnabled { get; private set; }

        /// <summary>
        /// Services and the tracking flag are set first, because the AppServices and
        /// ServiceContainer2 constructors register with Services.Logger.
        /// </summary>
        internal static void Initialize(IAppServices services, IWalkthroughHost walkthroughHost, ApiClientBase apiClient, bool trackingEnabled)
        {
            Services = services;
            TrackingEnabled = trackingEnabled;
            Tutorial = walkthroughHost;
            GameState = new AppServices();
            Api = new ServiceContainer2(apiClient);
        }
    }
}
