/*
 * Owns one API connection and builds each feature service on it lazily, returning the same
 * instance until that service's Release method drops it. Each service is built from the shared
 * Connection plus dependencies read from AppContext at the moment of first access. A service
 * created after those AppContext values change gets the new ones, while existing services keep
 * what they were given. LogServiceRequest and SetHandler push configuration into the connection
 * object that the services were handed. Instances register with the logger on construction and
 * unregister when finalized.
 */
using System;
using Zennorio.Client.Enums;

namespace App
{
    internal class ServiceContainer2
    {
        /// <summary>
        /// Connection is set only here and its setter is private, so every service this container
        /// builds receives this same client.
        /// </summary>
        internal ServiceContainer2(ApiClientBase apiClient)
        {
            this.Connection = apiClient;
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object. The Release call therefore
        /// comes at an unpredictable time after the last reference is dropped, not when a caller
        /// stops using the container.
        /// </summary>
        ~ServiceContainer2() { AppContext.Services.Logger.Release(this); }

        internal ApiClientBase Connection { get; private set; }

        /// <summary>
        /// Traces the two URLs first, so even rejected calls leave a record. Only when both
        /// deploymentUrl and authChangeUrl are non-empty are all four values forwarded to the
        /// connection. The certificate arguments are not checked and are passed on as they are,
        /// null included.
        /// </summary>
        internal void LogServiceRequest(string deploymentUrl, string authChangeUrl, string trustedCertificates, System.Nullable<System.DateTime> certificateRenewalDate)
        {
            // The ?? fallback covers only null, so an empty string prints as nothing after its
            // label instead of "Not set". That empty value is still rejected by the checks below.
            TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OtherServiceRequest, "AAB Set:\r\nDeploymentUrl " + (deploymentUrl
                        ?? "Not set") + "\r\nAuthChange " + (authChangeUrl
                        ?? "Not set"));
            if ((string.IsNullOrEmpty(deploymentUrl)))
            {
                return;
            }
            if ((string.IsNullOrEmpty(authChangeUrl)))
            {
                return;
            }
            this.Connection.ApplyRequestState(deploymentUrl, authChangeUrl, trustedCertificates, certificateRenewalDate);
        }

        /// <summary>
        /// Does nothing when Connection is null, so in that case the location tracker is simply not
        /// attached.
        /// </summary>
        internal void SetHandler(ILocationTracker location)
        {
            if ((this.Connection != null))
            {
                this.Connection.Config = location;
            }
        }

        /// <summary>
        /// Dereferences Connection without the null check that SetHandler uses, so it assumes the
        /// constructor received a client.
        /// </summary>
        internal bool IsConnected { get { return this.Connection.HasCredentials; } }

        private ZoneService sessionClient;

        /// <summary>
        /// Created on first read with the current AppContext values. Later reads return that same
        /// instance until ReleaseSessionClient runs.
        /// </summary>
        internal ZoneService SessionClient
        {
            get
            {
                if ((sessionClient == null))
                {
                    // ZoneService and ServiceClient are the only services here that are given
                    // AppContext.Services.Location. The final false fills the runInline position
                    // seen in SkinService's constructor.
                    sessionClient = new ZoneService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Location, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return sessionClient;
            }
        }

        /// <summary>
        /// Must follow at least one read of SessionClient: while the field is still null, OnReset
        /// is called on null and throws. Afterwards, the next read builds a fresh ZoneService.
        /// </summary>
        internal void ReleaseSessionClient()
        {
            sessionClient.OnReset();
            sessionClient = null;
        }

        private ServiceClient profileClient;

        internal ServiceClient ProfileClient
        {
            get
            {
                if ((profileClient == null))
                {
                    profileClient = new ServiceClient(this.Connection, AppContext.GameState.Communication, AppContext.Services.Location, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return profileClient;
            }
        }

        internal void ReleaseProfileClient()
        {
            profileClient.OnReset();
            profileClient = null;
        }

        /// <summary>
        /// Typed as IApiClient even though it always holds a LaunchService, so callers here see
        /// only the interface members.
        /// </summary>
        private IApiClient zoneClient;

        internal IApiClient ZoneClient
        {
            get
            {
                if ((zoneClient == null))
                {
                    zoneClient = new LaunchService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return zoneClient;
            }
        }

        /// <summary>
        /// Every Release method takes the same two steps in this order. It calls OnReset while the
        /// instance still exists, then clears the field so the getter builds a new one.
        /// </summary>
        internal void ReleaseZoneClient()
        {
            zoneClient.OnReset();
            zoneClient = null;
        }

        private FortRequestHandler depotClient;

        internal FortRequestHandler DepotClient
        {
            get
            {
                if ((depotClient == null))
                {
                    depotClient = new FortRequestHandler(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return depotClient;
            }
        }

        internal void ReleaseDepotClient()
        {
            depotClient.OnReset();
            depotClient = null;
        }

        private MessagingClient messageClient;

        internal MessagingClient MessageClient
        {
            get
            {
                if ((messageClient == null))
                {
                    messageClient = new MessagingClient(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return messageClient;
            }
        }

        internal void ReleaseMessageClient()
        {
            messageClient.OnReset();
            messageClient = null;
        }

        private FortLogger commandClient;

        internal FortLogger CommandClient
        {
            get
            {
                if ((commandClient == null))
                {
                    // Passes null where every other service gets AppContext.Services.Errors.
                    commandClient = new FortLogger(this.Connection, AppContext.GameState.Communication, null, AppContext.Services.Session, false);
                }
                return commandClient;
            }
        }

        internal void ReleaseCommandClient()
        {
            commandClient.OnReset();
            commandClient = null;
        }

        private StoreClient missionClient;

        internal StoreClient MissionClient
        {
            get
            {
                if ((missionClient == null))
                {
                    missionClient = new StoreClient(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return missionClient;
            }
        }

        internal void ReleaseMissionClient()
        {
            missionClient.OnReset();
            missionClient = null;
        }

        private NotificationService fortClient;

        internal NotificationService FortClient
        {
            get
            {
                if ((fortClient == null))
                {
                    fortClient = new NotificationService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return fortClient;
            }
        }

        internal void ReleaseFortClient()
        {
            fortClient.OnReset();
            fortClient = null;
        }

        private PlayerApi deploymentClient;

        internal PlayerApi DeploymentClient
        {
            get
            {
                if ((deploymentClient == null))
                {
                    deploymentClient = new PlayerApi(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return deploymentClient;
            }
        }

        internal void ReleaseDeploymentClient()
        {
            deploymentClient.OnReset();
            deploymentClient = null;
        }

        private PlayerService leaderboardClient;

        internal PlayerService LeaderboardClient
        {
            get
            {
                if ((leaderboardClient == null))
                {
                    leaderboardClient = new PlayerService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return leaderboardClient;
            }
        }

        internal void ReleaseLeaderboardClient()
        {
            leaderboardClient.OnReset();
            leaderboardClient = null;
        }

        private AtlantisService itemClient;

        internal AtlantisService ItemClient
        {
            get
            {
                if ((itemClient == null))
                {
                    itemClient = new AtlantisService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return itemClient;
            }
        }

        internal void ReleaseItemClient()
        {
            itemClient.OnReset();
            itemClient = null;
        }

        private ChatService memorialClient;

        internal ChatService MemorialClient
        {
            get
            {
                if ((memorialClient == null))
                {
                    memorialClient = new ChatService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return memorialClient;
            }
        }

        internal void ReleaseMemorialClient()
        {
            memorialClient.OnReset();
            memorialClient = null;
        }

        private MissionService receiptClient;

        /// <summary>
        /// This class has no Release method for this service, so once built, the same
        /// MissionService is returned for the container's whole lifetime.
        /// </summary>
        internal MissionService ReceiptClient
        {
            get
            {
                if ((receiptClient == null))
                {
                    receiptClient = new MissionService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return receiptClient;
            }
        }

        private SkinService skinClient;

        /// <summary>
        /// Like ReceiptClient, it is never released, so the first SkinService built here serves
        /// every later read.
        /// </summary>
        internal SkinService SkinClient
        {
            get
            {
                if ((this.skinClient == null))
                {
                    this.skinClient = new SkinService(this.Connection, AppContext.GameState.Communication, AppContext.Services.Errors, AppContext.Services.Session, false);
                }
                return this.skinClient;
            }
        }
    }
}
