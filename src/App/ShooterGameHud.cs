/*
 * Drives the screen state for a two-player boss match. It turns chat-connection changes and server
 * game-state snapshots into status flags, texts, weapon-button enables and calls to callbacks that
 * the view assigns. UpdateFromGameState is the main path: it checks the game key, clamps the speed
 * boost and starts the pong timer. It then lets UpdatePlayers compare the new server status with
 * the still-old CurrentGameStatus to fire attack, health and door callbacks, and finally stores
 * the new status and raises every derived flag. Join, ping, weapon, leave and abort requests go
 * out fire-and-forget through SyncLock, each tagged so MeasurePing can time the reply, while the
 * pong timer refreshes GPS quality and sends pings until DisconnectGame or Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
  /// <summary>
  /// Notifying setters go through SetProperty. Derived flags have no backing field; the method that
  /// changes their inputs re-announces them with RaisePropertyChanged.
  /// </summary>
  public class ShooterGameHud : DateParser, IDisposable
  {
    /// <summary>
    /// Callbacks the view supplies. UpdatePlayers invokes them directly with no null check, so each
    /// must be assigned before snapshots arrive. An unassigned one throws inside
    /// UpdateFromGameState, whose catch then skips storing that snapshot's status and
    /// lastGameState.
    /// </summary>
    private Action<ShooterRoundResult> attackTopPlayer;
    private Action<ShooterRoundResult> attackBottomPlayer;
    private Action<ShooterRoundResult> attackBossFromTop;
    private Action<ShooterRoundResult> attackBossFromBottom;
    private Action<ShooterRoundResult> animateTopPlayerHealthResult;
    private Action<ShooterRoundResult> animateBottomPlayerHealthResult;
    private Action<ShooterStats> updateTopPlayerHealth;
    private Action<ShooterStats> updateBottomPlayerHealth;
    private Action<ShooterStats> updateBossHealth;
    private Action ensureBossDoorsClosed;
    private Action<bool> ensureBossDoorsOpen;
    /// <summary>
    /// Null when no timer runs. StartGameConnection creates one only when this is null, and
    /// StopPongTimer cancels and clears it, so at most one timer is active per instance.
    /// </summary>
    private IScheduledAction pongTimer;
    /// <summary>
    /// Last snapshot fully processed by UpdateFromGameState. Its GameKey pins the match: later
    /// snapshots with another key are dropped. Ping, weapon, leave and abort requests take their
    /// GameKey from it, or an empty key before the first snapshot.
    /// </summary>
    private ShooterGameStateResponse lastGameState;
    private string joinGameCodename;
    private int joinGamePlayerId;
    private string joinGameImageUrl;
    private int joinGamePlayerFactionid;
    private GameStatusEnum currentGameStatus;
    /// <summary>
    /// Local UTC time of the last accepted join. StartInProgress reads true for five seconds after
    /// it, and MinValue means no start is pending.
    /// </summary>
    private DateTime startRequestedAt;
    private bool failedToConnect;
    private bool joinGameFailed;
    private string levelText;
    private string bigGameText;
    private string statusText1;
    private string statusText2;
    private string joinError;
    private double gpsLatitude;
    private double gpsLongitude;
    private int gpsAccuracyM;
    private DateTime gpsTimeStamp;
    private string gpsAccuracyScore;
    private string gpsTimeScore;
    private bool showAbort;
    private bool showAbortConfirm;
    private double speedBoost;
    private bool gameInProgress;
    private bool gameOver;
    private string precheckDistanceCheckStatus;
    private bool precheckDistancePassed;
    private string precheckMyAccuracyText;
    private string precheckMyLatencyText;
    private string precheckMyLatencySecText;
    private string precheckJoinAccuracyText;
    private string precheckJoinLatencyText;
    private string precheckJoinLatencySecText;
    private string precheckSeparateByMetersText;
    private string precheckAbortButtonText;
    /// <summary>
    /// Server-time deadline from the last distance status, which RefreshGpsStatus counts down on
    /// the abort label. It stays MaxValue until ShowDistanceStatus sets it.
    /// </summary>
    private DateTime distanceCheckDeadline;
    /// <summary>
    /// Level from the last ShowNextLevel snapshot, zero before that. While it is zero, OnPongTimer
    /// refreshes GPS on every tick and pings on its interval. Once it is set, pings go out only
    /// during ShowNextLevel.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Set when the player picks a weapon this round, so later picks are ignored. UpdatePlayers
    /// clears it on PlayerWeaponDisabled, PlayerTakeDamage and ShowNextLevel.
    /// </summary>
    private bool weaponSelected;
    private string pingStats;
    /// <summary>
    /// UUID and local send time of the most recently tagged request. MeasurePing times only a
    /// response that carries this UUID, so each new request replaces any reply still outstanding.
    /// </summary>
    public string PingRequestUuid;
    public DateTime PingSentTime;
    private bool errorIsWarning;
    private string errorMessage;
    /// <summary>
    /// Local UTC time of the last ping that OnPongTimer started; it throttles the next one.
    /// </summary>
    private DateTime lastPingTime;
    private int topPlayerId;
    private int bottomPlayerId;
    private string topPlayerCodename;
    private string topPlayerUrl;
    private string bottomPlayerCodename;
    private string bottomPlayerUrl;
    /// <summary>
    /// CurrentWeaponId of each slot in the previous processed snapshot; a change plays that
    /// player's attack on the boss. Both start at zero.
    /// </summary>
    private int lastTopWeaponId;
    private int lastBottomWeaponId;
    private string bottomPlayerWeaponHealth;
    private bool isGunCannonEnabled;
    private bool isGunLaserEnabled;
    private bool isGunElectEnabled;
    private bool isShieldCannonEnabled;
    private bool isShieldLaserEnabled;
    private bool isShieldElectEnabled;
    /// <summary>
    /// Game-over summary values. Their setters don't notify; ApplyGameOverStats fills them and then
    /// raises each one in a batch.
    /// </summary>
    private bool goPassedDistanceCheck;
    private bool goMePassedLevelCheck;
    private bool goPartnerPassedLevelCheck;
    private string goMeLevel;
    private string goPartnerLevel;
    private bool goMePassedDamageCheck;
    private bool goPartnerPassedDamageCheck;
    private string goMeDamage;
    private string goPartnerDamage;
    private bool goMePassedStarCheck;
    private bool goPartnerPassedStarCheck;
    private string goMeShield;
    private string goPartnerShield;
    private string goDistFailedReason;
    private bool syncProtectionPassed;

    /// <summary>
    /// Plain get/set wrappers over the callback fields; assigning one raises no notification.
    /// </summary>
    public Action<ShooterRoundResult> AttackTopPlayer
    {
      get
      {
        return this.attackTopPlayer;
      }
      set
      {
        this.attackTopPlayer = value;
      }
    }

    public Action<ShooterRoundResult> AttackBottomPlayer
    {
      get
      {
        return this.attackBottomPlayer;
      }
      set
      {
        this.attackBottomPlayer = value;
      }
    }

    public Action<ShooterRoundResult> AttackBossFromTop
    {
      get
      {
        return this.attackBossFromTop;
      }
      set
      {
        this.attackBossFromTop = value;
      }
    }

    public Action<ShooterRoundResult> AttackBossFromBottom
    {
      get
      {
        return this.attackBossFromBottom;
      }
      set
      {
        this.attackBossFromBottom = value;
      }
    }

    public Action<ShooterRoundResult> AnimateTopPlayerHealthResult
    {
      get
      {
        return this.animateTopPlayerHealthResult;
      }
      set
      {
        this.animateTopPlayerHealthResult = value;
      }
    }

    public Action<ShooterRoundResult> AnimateBottomPlayerHealthResult
    {
      get
      {
        return this.animateBottomPlayerHealthResult;
      }
      set
      {
        this.animateBottomPlayerHealthResult = value;
      }
    }

    public Action<ShooterStats> UpdateTopPlayerHealth
    {
      get
      {
        return this.updateTopPlayerHealth;
      }
      set
      {
        this.updateTopPlayerHealth = value;
      }
    }

    public Action<ShooterStats> UpdateBottomPlayerHealth
    {
      get
      {
        return this.updateBottomPlayerHealth;
      }
      set
      {
        this.updateBottomPlayerHealth = value;
      }
    }

    public Action<ShooterStats> UpdateBossHealth
    {
      get
      {
        return this.updateBossHealth;
      }
      set
      {
        this.updateBossHealth = value;
      }
    }

    public Action EnsureBossDoorsClosed
    {
      get
      {
        return this.ensureBossDoorsClosed;
      }
      set
      {
        this.ensureBossDoorsClosed = value;
      }
    }

    public Action<bool> EnsureBossDoorsOpen
    {
      get
      {
        return this.ensureBossDoorsOpen;
      }
      set
      {
        this.ensureBossDoorsOpen = value;
      }
    }

    public string JoinGameCodename
    {
      get
      {
        return this.joinGameCodename;
      }
      set
      {
        this.joinGameCodename = value;
      }
    }

    public int JoinGamePlayerId
    {
      get
      {
        return this.joinGamePlayerId;
      }
      set
      {
        this.joinGamePlayerId = value;
      }
    }

    public string JoinGameImageUrl
    {
      get
      {
        return this.joinGameImageUrl;
      }
      set
      {
        this.joinGameImageUrl = value;
      }
    }

    public int JoinGamePlayerFactionid
    {
      get
      {
        return this.joinGamePlayerFactionid;
      }
      set
      {
        this.joinGamePlayerFactionid = value;
      }
    }

    public GameStatusEnum CurrentGameStatus
    {
      get
      {
        return this.currentGameStatus;
      }
      set
      {
        this.SetProperty<GameStatusEnum>(ref this.currentGameStatus, value, "CurrentGameStatus");
      }
    }

    public bool StartInProgress
    {
      get
      {
        // Time-based, with no setter or notification of its own. If startRequestedAt is t, this is
        // true until t+5s; JoinGameAsync and OnStartTimerExpired raise it by hand.
        return this.startRequestedAt.AddSeconds(5.0) > DateTime.UtcNow;
      }
    }

    public bool FailedToConnect
    {
      get
      {
        return this.failedToConnect;
      }
      set
      {
        this.SetProperty<bool>(ref this.failedToConnect, value, "FailedToConnect");
      }
    }

    public bool ShowStartGameOverlay
    {
      get
      {
        // True for None, Connecting, Connected, Waiting, Expired and Rejected. Countdown,
        // PreBattle, the battle phases and GameOver hide the overlay.
        if (!this.IsNone)
        {
          if (!this.IsConnecting && !this.IsConnected && !this.IsWaiting)
            return this.IsExpired;
        }
        return true;
      }
    }

    public bool ShowConnecting
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.Connecting;
      }
    }

    public bool ShowConnectButton
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.None;
      }
    }

    public bool IsConnecting
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.Connecting;
      }
    }

    public bool IsConnected
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.Connected;
      }
    }

    public bool ShowStartButton
    {
      get
      {
        // Shown only when the status is Connected, the last error wasn't a hard join failure, and
        // no start is pending. In the five seconds after a successful join it stays hidden.
        GameStatusEnum currentGameStatus = this.CurrentGameStatus;
        if (currentGameStatus == GameStatusEnum.Connected)
        {
          if (!this.joinGameFailed)
            return !this.StartInProgress;
        }
        return false;
      }
    }

    public bool IsExpired
    {
      get
      {
        // Rejected counts as expired, so both share the expired overlay and UpdateFromGameState
        // gives both the same status text.
        if (this.CurrentGameStatus != GameStatusEnum.Expired)
          return this.CurrentGameStatus == GameStatusEnum.Rejected;
        return true;
      }
    }

    public bool IsWaiting
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.Waiting;
      }
    }

    public bool IsPreBattle
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.PreBattle;
      }
    }

    public bool IsNone
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.None;
      }
    }

    public bool IsCountingDown
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.Countdown;
      }
    }

    public bool IsStartNewLevel
    {
      get
      {
        return this.CurrentGameStatus == GameStatusEnum.ShowNextLevel;
      }
    }

    public bool ShowGameOver
    {
      get
      {
        return this.GameOver;
      }
    }

    public bool ShowBigGameText
    {
      get
      {
        // True during Countdown and ShowNextLevel, the two statuses in which UpdateFromGameState
        // puts the count or the level text into BigGameText.
        if (!this.IsCountingDown)
          return this.IsStartNewLevel;
        return true;
      }
    }

    public bool JoinGameFailed
    {
      get
      {
        return this.joinGameFailed;
      }
      set
      {
        // Only when SetProperty returns true is ShowStartButton re-raised as well, since that flag
        // reads joinGameFailed.
        if (!this.SetProperty<bool>(ref this.joinGameFailed, value, "JoinGameFailed"))
          return;
        this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowStartButton));
      }
    }

    public string LevelText
    {
      get
      {
        return this.levelText;
      }
      set
      {
        this.SetProperty<string>(ref this.levelText, value, "LevelText");
      }
    }

    public string BigGameText
    {
      get
      {
        return this.bigGameText;
      }
      set
      {
        // Only when SetProperty returns true is ShowBigGameText re-raised alongside the text.
        if (!this.SetProperty<string>(ref this.bigGameText, value, "BigGameText"))
          return;
        this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowBigGameText));
      }
    }

    public string StatusText1
    {
      get
      {
        return this.statusText1;
      }
      set
      {
        this.SetProperty<string>(ref this.statusText1, value, "StatusText1");
      }
    }

    public string StatusText2
    {
      get
      {
        return this.statusText2;
      }
      set
      {
        this.SetProperty<string>(ref this.statusText2, value, "StatusText2");
      }
    }

    public string JoinError
    {
      get
      {
        return this.joinError;
      }
      set
      {
        this.SetProperty<string>(ref this.joinError, value, "JoinError");
      }
    }

    public double GpsLatitude
    {
      get
      {
        return this.gpsLatitude;
      }
      // Private setters: RefreshGpsStatus is the one writer of the GPS values, copying them from
      // the location service.
      private set
      {
        this.SetProperty<double>(ref this.gpsLatitude, value, "GpsLatitude");
      }
    }

    public double GpsLongitude
    {
      get
      {
        return this.gpsLongitude;
      }
      private set
      {
        this.SetProperty<double>(ref this.gpsLongitude, value, "GpsLongitude");
      }
    }

    public int GpsAccuracyM
    {
      get
      {
        return this.gpsAccuracyM;
      }
      private set
      {
        this.SetProperty<int>(ref this.gpsAccuracyM, value, "GpsAccuracyM");
      }
    }

    public DateTime GpsTimeStamp
    {
      get
      {
        return this.gpsTimeStamp;
      }
      private set
      {
        this.SetProperty<DateTime>(ref this.gpsTimeStamp, value, "GpsTimeStamp");
      }
    }

    public string GpsAccuracyScore
    {
      get
      {
        return this.gpsAccuracyScore;
      }
      private set
      {
        this.SetProperty<string>(ref this.gpsAccuracyScore, value, "GpsAccuracyScore");
      }
    }

    public string GpsTimeScore
    {
      get
      {
        return this.gpsTimeScore;
      }
      private set
      {
        this.SetProperty<string>(ref this.gpsTimeScore, value, "GpsTimeScore");
      }
    }

    public string GpsDebugTimeBehindServer
    {
      get
      {
        // Computed on each read as server time minus the location service's LastFixUtc, truncated
        // toward zero, so a 12.9 s gap reads as 12. RefreshGpsStatus raises it so bindings read it
        // again.
        return "GPS Time is behind server by " + ((int) AppContext.GameState.Hud.CurrentServerTimeUtc.Subtract(AppContext.Services.Location.LastFixUtc).TotalSeconds).ToString() + " seconds";
      }
    }

    public string GpsDebugTimeSinceNewLocation
    {
      get
      {
        // Same pattern, measured from the location service's EndedAt instead.
        return "Since last move " + ((int) AppContext.GameState.Hud.CurrentServerTimeUtc.Subtract(AppContext.Services.Location.EndedAt).TotalSeconds).ToString() + " seconds ago";
      }
    }

    public string PingStats
    {
      get
      {
        return this.pingStats;
      }
      set
      {
        this.SetProperty<string>(ref this.pingStats, value, "PingStats");
      }
    }

    public bool ErrorIsWarning
    {
      get
      {
        return this.errorIsWarning;
      }
      set
      {
        // Raises no notification; ShowErrorMessage sets it just before ErrorMessage.
        this.errorIsWarning = value;
      }
    }

    public string ErrorMessage
    {
      get
      {
        return this.errorMessage;
      }
      set
      {
        this.SetProperty<string>(ref this.errorMessage, value, "ErrorMessage");
      }
    }

    public bool ShowAbort
    {
      get
      {
        return this.showAbort;
      }
      private set
      {
        this.SetProperty<bool>(ref this.showAbort, value, "ShowAbort");
      }
    }

    public bool ShowAbortConfirm
    {
      get
      {
        return this.showAbortConfirm;
      }
      private set
      {
        this.SetProperty<bool>(ref this.showAbortConfirm, value, "ShowAbortConfirm");
      }
    }

    public double SpeedBoost
    {
      get
      {
        return this.speedBoost;
      }
      set
      {
        // Holds the clamped value from UpdateFromGameState: a server value strictly between 0 and
        // 1, otherwise 1.0. It raises no notification.
        this.speedBoost = value;
      }
    }

    public bool GameInProgress
    {
      get
      {
        return this.gameInProgress;
      }
      private set
      {
        this.SetProperty<bool>(ref this.gameInProgress, value, "GameInProgress");
      }
    }

    public bool GameOver
    {
      get
      {
        return this.gameOver;
      }
      private set
      {
        this.SetProperty<bool>(ref this.gameOver, value, "GameOver");
      }
    }

    public string PrecheckDistanceCheckStatus
    {
      get
      {
        return this.precheckDistanceCheckStatus;
      }
      set
      {
        this.SetProperty<string>(ref this.precheckDistanceCheckStatus, value, "PrecheckDistanceCheckStatus");
      }
    }

    public bool PrecheckDistancePassed
    {
      get
      {
        return this.precheckDistancePassed;
      }
      private set
      {
        this.SetProperty<bool>(ref this.precheckDistancePassed, value, "PrecheckDistancePassed");
      }
    }

    public string PrecheckMyAccuracyText
    {
      get
      {
        return this.precheckMyAccuracyText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckMyAccuracyText, value, "PrecheckMyAccuracyText");
      }
    }

    public string PrecheckMyLatencyText
    {
      get
      {
        return this.precheckMyLatencyText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckMyLatencyText, value, "PrecheckMyLatencyText");
      }
    }

    public string PrecheckMyLatencySecText
    {
      get
      {
        return this.precheckMyLatencySecText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckMyLatencySecText, value, "PrecheckMyLatencySecText");
      }
    }

    public string PrecheckJoinAccuracyText
    {
      get
      {
        return this.precheckJoinAccuracyText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckJoinAccuracyText, value, "PrecheckJoinAccuracyText");
      }
    }

    public string PrecheckJoinLatencyText
    {
      get
      {
        return this.precheckJoinLatencyText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckJoinLatencyText, value, "PrecheckJoinLatencyText");
      }
    }

    public string PrecheckJoinLatencySecText
    {
      get
      {
        return this.precheckJoinLatencySecText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckJoinLatencySecText, value, "PrecheckJoinLatencySecText");
      }
    }

    public string PrecheckSeparateByMetersText
    {
      get
      {
        return this.precheckSeparateByMetersText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckSeparateByMetersText, value, "PrecheckSeparateByMetersText");
      }
    }

    public string PrecheckAbortButtonText
    {
      get
      {
        return this.precheckAbortButtonText;
      }
      private set
      {
        this.SetProperty<string>(ref this.precheckAbortButtonText, value, "PrecheckAbortButtonText");
      }
    }

    /// <summary>
    /// Raw setter with no notification. Once both ids are positive, UpdatePlayers matches players
    /// by these ids instead of by list position.
    /// </summary>
    public int TopPlayerId
    {
      get
      {
        return this.topPlayerId;
      }
      set
      {
        this.topPlayerId = value;
      }
    }

    public int BottomPlayerId
    {
      get
      {
        return this.bottomPlayerId;
      }
      set
      {
        this.bottomPlayerId = value;
      }
    }

    public string TopPlayerCodename
    {
      get
      {
        return this.topPlayerCodename;
      }
      set
      {
        this.SetProperty<string>(ref this.topPlayerCodename, value, "TopPlayerCodename");
      }
    }

    public string TopPlayerUrl
    {
      get
      {
        return this.topPlayerUrl;
      }
      set
      {
        this.SetProperty<string>(ref this.topPlayerUrl, value, "TopPlayerUrl");
      }
    }

    public string BottomPlayerCodename
    {
      get
      {
        return this.bottomPlayerCodename;
      }
      set
      {
        this.SetProperty<string>(ref this.bottomPlayerCodename, value, "BottomPlayerCodename");
      }
    }

    public string BottomPlayerUrl
    {
      get
      {
        return this.bottomPlayerUrl;
      }
      set
      {
        this.SetProperty<string>(ref this.bottomPlayerUrl, value, "BottomPlayerUrl");
      }
    }

    public string BottomPlayerWeaponHealth
    {
      get
      {
        return this.bottomPlayerWeaponHealth;
      }
      set
      {
        this.SetProperty<string>(ref this.bottomPlayerWeaponHealth, value, "BottomPlayerWeaponHealth");
      }
    }

    public bool IsGunCannonEnabled
    {
      get
      {
        return this.isGunCannonEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isGunCannonEnabled, value, "IsGunCannonEnabled");
      }
    }

    public bool IsGunLaserEnabled
    {
      get
      {
        return this.isGunLaserEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isGunLaserEnabled, value, "IsGunLaserEnabled");
      }
    }

    public bool IsGunElectEnabled
    {
      get
      {
        return this.isGunElectEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isGunElectEnabled, value, "IsGunElectEnabled");
      }
    }

    public bool IsShieldCannonEnabled
    {
      get
      {
        return this.isShieldCannonEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isShieldCannonEnabled, value, "IsShieldCannonEnabled");
      }
    }

    public bool IsShieldLaserEnabled
    {
      get
      {
        return this.isShieldLaserEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isShieldLaserEnabled, value, "IsShieldLaserEnabled");
      }
    }

    public bool IsShieldElectEnabled
    {
      get
      {
        return this.isShieldElectEnabled;
      }
      set
      {
        this.SetProperty<bool>(ref this.isShieldElectEnabled, value, "IsShieldElectEnabled");
      }
    }

    public bool GoPassedDistanceCheck
    {
      get
      {
        return this.goPassedDistanceCheck;
      }
      set
      {
        this.goPassedDistanceCheck = value;
      }
    }

    public bool GoMePassedLevelCheck
    {
      get
      {
        return this.goMePassedLevelCheck;
      }
      set
      {
        this.goMePassedLevelCheck = value;
      }
    }

    public bool GoPartnerPassedLevelCheck
    {
      get
      {
        return this.goPartnerPassedLevelCheck;
      }
      set
      {
        this.goPartnerPassedLevelCheck = value;
      }
    }

    public string GoMeLevel
    {
      get
      {
        return this.goMeLevel;
      }
      set
      {
        this.goMeLevel = value;
      }
    }

    public string GoPartnerLevel
    {
      get
      {
        return this.goPartnerLevel;
      }
      set
      {
        this.goPartnerLevel = value;
      }
    }

    public bool GoMePassedDamageCheck
    {
      get
      {
        return this.goMePassedDamageCheck;
      }
      set
      {
        this.goMePassedDamageCheck = value;
      }
    }

    public bool GoPartnerPassedDamageCheck
    {
      get
      {
        return this.goPartnerPassedDamageCheck;
      }
      set
      {
        this.goPartnerPassedDamageCheck = value;
      }
    }

    public string GoMeDamage
    {
      get
      {
        return this.goMeDamage;
      }
      set
      {
        this.goMeDamage = value;
      }
    }

    public string GoPartnerDamage
    {
      get
      {
        return this.goPartnerDamage;
      }
      set
      {
        this.goPartnerDamage = value;
      }
    }

    public bool GoMePassedStarCheck
    {
      get
      {
        return this.goMePassedStarCheck;
      }
      set
      {
        this.goMePassedStarCheck = value;
      }
    }

    public bool GoPartnerPassedStarCheck
    {
      get
      {
        return this.goPartnerPassedStarCheck;
      }
      set
      {
        this.goPartnerPassedStarCheck = value;
      }
    }

    public string GoMeShield
    {
      get
      {
        return this.goMeShield;
      }
      set
      {
        this.goMeShield = value;
      }
    }

    public string GoPartnerShield
    {
      get
      {
        return this.goPartnerShield;
      }
      set
      {
        this.goPartnerShield = value;
      }
    }

    public string GoDistFailedReason
    {
      get
      {
        return this.goDistFailedReason;
      }
      set
      {
        this.goDistFailedReason = value;
      }
    }

    public bool SyncProtectionPassed
    {
      get
      {
        return this.syncProtectionPassed;
      }
      set
      {
        this.syncProtectionPassed = value;
      }
    }

    /// <summary>
    /// Maps chat-connection changes onto the pre-game status. They are ignored once a countdown has
    /// set GameInProgress or the game is over, so connection changes then leave the status alone.
    /// </summary>
    internal void OnChatConnectionStatusChanged(ChatConnectionStatusEnum status)
    {
      if (this.GameInProgress || this.GameOver)
        return;
      switch (status)
      {
        case ChatConnectionStatusEnum.Disconnected:
          // An Expired status survives a disconnect, so the expired overlay and text remain; any
          // other status falls back to None.
          if (this.CurrentGameStatus == GameStatusEnum.Expired)
            break;
          this.CurrentGameStatus = GameStatusEnum.None;
          this.StatusText1 = (string) null;
          break;
        case ChatConnectionStatusEnum.Connecting:
          this.CurrentGameStatus = GameStatusEnum.Connecting;
          // Connecting shows Setting58Text as the status line until a later change clears it.
          this.StatusText1 = SettingsStore.Instance.Setting58Text;
          break;
        case ChatConnectionStatusEnum.Connected:
          // Only pre-game statuses are promoted, so a reconnect during Waiting, Countdown or a
          // battle phase keeps that status instead of dropping back to Connected.
          if (this.CurrentGameStatus == GameStatusEnum.None || this.CurrentGameStatus == GameStatusEnum.Connecting || this.CurrentGameStatus == GameStatusEnum.Connected)
          {
            this.CurrentGameStatus = GameStatusEnum.Connected;
            this.StatusText1 = (string) null;
          }
          break;
      }
      // Runs for every status value that gets past the early return, including those no case
      // handles, so the derived flags are re-read.
      this.RaiseStatusProperties();
    }

    /// <summary>
    /// Processes one server snapshot, in a fixed order. UpdatePlayers must run while
    /// CurrentGameStatus still holds the previous status, because it fires attack and health
    /// callbacks only when the status changes; the new status is stored after it.
    /// </summary>
    internal void UpdateFromGameState(ShooterGameStateResponse state)
    {
      // The first processed snapshot fixes the game key. A snapshot for another game is ignored
      // entirely, breaking into an attached debugger, and speed boost and status stay as they
      // were.
      if (this.lastGameState != null && state.GameKey != this.lastGameState.GameKey)
      {
        if (Debugger.IsAttached)
          Debugger.Break();
        return;
      }
      // Only a boost strictly between 0 and 1 is kept: 0.75 stays 0.75, while 0, negative values
      // and 1.5 all become 1.0. This runs before the game-over check, so it also applies to
      // snapshots that are skipped below.
      if (state.SpeedBoost > 0.0 && state.SpeedBoost < 1.0)
        this.SpeedBoost = state.SpeedBoost;
      else
        this.SpeedBoost = 1.0;
      try
      {
        // Once CurrentGameStatus is GameOver, later snapshots change nothing more, and a snapshot
        // whose status maps to None is skipped too. Either return still leaves the speed boost
        // updated.
        if (this.CurrentGameStatus == GameStatusEnum.GameOver || GameStatusConverter.GetEnum(state?.GameStatusId ?? 0) == GameStatusEnum.None)
          return;
        // Starts the pong timer on the first processed snapshot; later calls do nothing while it
        // runs.
        this.StartGameConnection();
        this.UpdatePlayers(state);
        GameStatusEnum gameStatus = GameStatusConverter.GetEnum(state.GameStatusId);
        switch (gameStatus)
        {
          case GameStatusEnum.Waiting:
            // Waiting shows the text from Setting43Value3 with the server countdown, cast to int,
            // in StatusText2, and clears the join error and big text.
            this.StatusText1 = SettingsStore.Instance.Setting43Value3;
            int countDown1 = (int) state.CountDown;
            this.StatusText2 = countDown1.ToString();
            this.JoinError = (string) null;
            this.BigGameText = (string) null;
            break;
          case GameStatusEnum.Countdown:
            // Countdown marks the game in progress, which from then on makes
            // OnChatConnectionStatusChanged ignore connection changes. The count goes into
            // BigGameText.
            this.GameInProgress = true;
            this.StatusText1 = (string) null;
            this.StatusText2 = (string) null;
            this.JoinError = (string) null;
            int countDown2 = (int) state.CountDown;
            this.BigGameText = countDown2.ToString();
            break;
          case GameStatusEnum.ShowNextLevel:
            this.StatusText1 = (string) null;
            this.StatusText2 = (string) null;
            this.JoinError = (string) null;
            // LevelText is SettingValue61, then StringTable string 801, then the level number, so
            // level 3 ends in "3". The same text feeds BigGameText.
            this.LevelText = SettingsStore.Instance.SettingValue61 + StringTable.GetString(801) + state.Level.ToString();
            this.BigGameText = this.LevelText;
            // A non-zero currentLevel stops the per-tick GPS refresh in OnPongTimer and limits
            // pings to ShowNextLevel.
            this.currentLevel = state.Level;
            break;
          case GameStatusEnum.Expired:
          case GameStatusEnum.Rejected:
            // Stored ahead of the general assignment below, so the status already reads Expired or
            // Rejected when DisconnectGame starts. DisconnectGameAsync sets None once its
            // disconnect completes.
            this.CurrentGameStatus = gameStatus;
            this.StatusText1 = SettingsStore.Instance.Setting44Value3;
            this.StatusText2 = (string) null;
            this.JoinError = (string) null;
            this.BigGameText = (string) null;
            this.DisconnectGame();
            break;
          case GameStatusEnum.GameOver:
            this.GameOver = true;
            this.DisconnectGame();
            this.ApplyGameOverStats(state.GameOver);
            break;
          default:
            this.StatusText1 = (string) null;
            this.StatusText2 = (string) null;
            this.JoinError = (string) null;
            this.BigGameText = (string) null;
            break;
        }
        // Stored only after UpdatePlayers has compared the new status with the previous one.
        this.CurrentGameStatus = gameStatus;
        this.RaiseStatusProperties();
        // Kept only when every step succeeded. An exception leaves the previous snapshot in place,
        // and the key check and outgoing requests keep using it.
        this.lastGameState = state;
      }
      catch (Exception)
      {
        // Exceptions from any step, including the view callbacks, end here; the only sign of them
        // is a debugger break.
        if (Debugger.IsAttached)
          Debugger.Break();
      }
    }

    /// <summary>
    /// Copies the game-over summary into the Go* fields and raises them. A null stats object
    /// changes and raises nothing.
    /// </summary>
    private void ApplyGameOverStats(GameOverStats stats)
    {
      if (stats == null)
        return;
      this.GoPassedDistanceCheck = stats.PassedDistance;
      this.SyncProtectionPassed = stats.SyncProtectionPassed;
      // Moving and unexpected-error failures share one message; otherwise a failed distance check
      // reports the shortfall. If the check passed and neither flag is set, GoDistFailedReason
      // keeps whatever it held.
      if (stats.FailedDistanceBecauseMoving)
        this.GoDistFailedReason = SettingsStore.Instance.Setting58Value3;
      else if (stats.FailedBecauseUnexpectedError)
        this.GoDistFailedReason = SettingsStore.Instance.Setting58Value3;
      else if (!stats.PassedDistance)
      {
        // Shortfall in meters: required 500 and reported 420 gives 80, formatted with
        // Setting76Value3 because the requirement is 300 or more. Required 200 and reported 150
        // gives 50, formatted with SettingText0212.
        int num = stats.RequiredDistanceMeters - stats.ReportedDistanceMeters;
        this.GoDistFailedReason = stats.RequiredDistanceMeters >= 300 ? SettingsStore.Instance.SettingText244 + StringTable.GetString(133) + string.Format(SettingsStore.Instance.Setting76Value3, num) : SettingsStore.Instance.SettingText244 + StringTable.GetString(133) + string.Format(SettingsStore.Instance.SettingText0212, num);
      }
      if (stats.PlayerStats != null)
      {
        // Both players are looked up by id: the local player by the HUD's PlayerId, the partner by
        // JoinGamePlayerId. A missing entry leaves that side's Go* fields unchanged.
        GameOverPlayerStats player1 = stats.PlayerStats.Where<GameOverPlayerStats>((Func<GameOverPlayerStats, bool>) (player => player.PlayerId == AppContext.GameState.Hud.PlayerId)).FirstOrDefault<GameOverPlayerStats>();
        GameOverPlayerStats player2 = stats.PlayerStats.Where<GameOverPlayerStats>((Func<GameOverPlayerStats, bool>) (player => player.PlayerId == this.JoinGamePlayerId)).FirstOrDefault<GameOverPlayerStats>();
        if (player1 != null)
        {
          // Each check passes at equality: level 4 against a minimum of 4 passes, while
          // BossDamagePct 25 against a minimum of 30 fails. The damage text is the percentage
          // followed by StringTable string 135.
          this.GoMePassedLevelCheck = player1.Level >= player1.MinRequiredLevel;
          this.GoMeLevel = player1.Level.ToString();
          this.GoMePassedDamageCheck = player1.BossDamagePct >= player1.MinRequiredBossDamagePct;
          this.GoMeDamage = player1.BossDamagePct.ToString() + StringTable.GetString(135);
          this.GoMePassedStarCheck = player1.StarsCount >= player1.StarsRequired;
          int starsCount = player1.StarsCount;
          this.GoMeShield = starsCount.ToString();
        }
        if (player2 != null)
        {
          this.GoPartnerPassedLevelCheck = player2.Level >= player2.MinRequiredLevel;
          int level = player2.Level;
          this.GoPartnerLevel = level.ToString();
          this.GoPartnerPassedDamageCheck = player2.BossDamagePct >= player2.MinRequiredBossDamagePct;
          this.GoPartnerDamage = player2.BossDamagePct.ToString() + StringTable.GetString(135);
          this.GoPartnerPassedStarCheck = player2.StarsCount >= player2.StarsRequired;
          int starsCount = player2.StarsCount;
          this.GoPartnerShield = starsCount.ToString();
        }
      }
      // Raised whether or not player entries were found, because the plain setters above don't
      // notify.
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoPassedDistanceCheck));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoMePassedLevelCheck));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoPartnerPassedLevelCheck));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoMeLevel));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoPartnerLevel));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoMePassedDamageCheck));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoPartnerPassedDamageCheck));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoMeDamage));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoPartnerDamage));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoMePassedStarCheck));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.GoPartnerPassedStarCheck));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoMeShield));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoPartnerShield));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GoDistFailedReason));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.SyncProtectionPassed));
    }

    /// <summary>
    /// Returns true only when it has just switched to the abort confirmation. During the countdown
    /// and battle statuses, it shows the confirmation if the abort button is showing. If the
    /// confirmation is already up, it starts the disconnect and returns false. In any other status
    /// it does nothing and returns false.
    /// </summary>
    public bool CanAbort()
    {
      if (this.CurrentGameStatus == GameStatusEnum.Countdown || this.CurrentGameStatus == GameStatusEnum.EnemyPreAppear || (this.CurrentGameStatus == GameStatusEnum.EnemyAppear || this.CurrentGameStatus == GameStatusEnum.EnemyPreFire) || (this.CurrentGameStatus == GameStatusEnum.EnemyFire || this.CurrentGameStatus == GameStatusEnum.EnemyHide || (this.CurrentGameStatus == GameStatusEnum.PlayerTakeDamage || this.CurrentGameStatus == GameStatusEnum.PlayerWeaponDisabled)) || this.CurrentGameStatus == GameStatusEnum.EnemyDead)
      {
        if (this.ShowAbort)
        {
          this.ShowAbortConfirmation();
          return true;
        }
        this.DisconnectGame();
      }
      return false;
    }

    /// <summary>
    /// Fire-and-forget. The status becomes None only when DisconnectGameAsync finishes, so callers
    /// see the old status in the meantime.
    /// </summary>
    private void DisconnectGame()
    {
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.DisconnectGameAsync()), "HidePlayerStatus", LogSeverityEnum.Warning);
    }

    private async Task DisconnectGameAsync()
    {
      // The pong timer stops first, so no ping is sent while the connection closes. If the
      // SyncLock disconnect throws, the status is not reset to None.
      this.StopPongTimer();
      await AppContext.Services.SyncLock.Disconnect();
      this.CurrentGameStatus = GameStatusEnum.None;
      this.RaiseStatusProperties();
    }

    /// <summary>
    /// Does nothing while a timer exists; after StopPongTimer, a later call creates a fresh one.
    /// </summary>
    public void StartGameConnection()
    {
      if (this.pongTimer != null)
        return;
      this.pongTimer = AppContext.Services.PropertyNotifier.CreateAction(1, 0, "PongTimer");
      this.pongTimer.Schedule(new Action(this.OnPongTimer));
    }

    private void StopPongTimer()
    {
      if (this.pongTimer != null)
      {
        this.pongTimer.Cancel();
        this.pongTimer = (IScheduledAction) null;
      }
      // PingStats is cleared even when no timer was running.
      this.PingStats = (string) null;
    }

    /// <summary>
    /// Works out which server player sits in the top slot and which in the bottom slot, then drives
    /// the health, attack and door callbacks and the weapon buttons. A null or empty player list
    /// leaves everything unchanged.
    /// </summary>
    private void UpdatePlayers(ShooterGameStateResponse state)
    {
      if ((state.Players != null ? state.Players.Count : 0) == 0)
        return;
      ShooterPlayerResponse topPlayer = (ShooterPlayerResponse) null;
      ShooterPlayerResponse bottomPlayer = (ShooterPlayerResponse) null;
      GameStatusEnum gameStatus = GameStatusConverter.GetEnum(state.GameStatusId);
      // Once both ids are known, players are matched by id only; if either is missing from the
      // snapshot, the whole update is skipped.
      if (this.BottomPlayerId > 0 && this.TopPlayerId > 0)
      {
        topPlayer = state.Players.Where<ShooterPlayerResponse>((Func<ShooterPlayerResponse, bool>) (player => player.PlayerId == this.TopPlayerId)).FirstOrDefault<ShooterPlayerResponse>();
        bottomPlayer = state.Players.Where<ShooterPlayerResponse>((Func<ShooterPlayerResponse, bool>) (player => player.PlayerId == this.BottomPlayerId)).FirstOrDefault<ShooterPlayerResponse>();
        if (topPlayer == null || bottomPlayer == null)
        {
          if (Debugger.IsAttached)
            Debugger.Break();
          return;
        }
      }
      else
      {
        // First assignment: the bottom slot goes to the local player, else to the previously known
        // bottom id, else simply to the first entry.
        bottomPlayer = state.Players.Where<ShooterPlayerResponse>((Func<ShooterPlayerResponse, bool>) (player => player.PlayerId == AppContext.GameState.Hud.PlayerId)).FirstOrDefault<ShooterPlayerResponse>();
        if (bottomPlayer == null)
        {
          if (this.BottomPlayerId > 0)
          {
            // A known bottom id that is absent from the snapshot skips the update instead of
            // guessing a player.
            bottomPlayer = state.Players.Where<ShooterPlayerResponse>((Func<ShooterPlayerResponse, bool>) (player => player.PlayerId == this.BottomPlayerId)).FirstOrDefault<ShooterPlayerResponse>();
            if (bottomPlayer == null)
            {
              if (Debugger.IsAttached)
                Debugger.Break();
              return;
            }
          }
          else
            bottomPlayer = state.Players.First<ShooterPlayerResponse>();
        }
        // Removes the bottom player from state.Players itself, so the first remaining entry
        // becomes the top player. Players [7, 9] with local id 9 give bottom 9, list [7] and top
        // 7. The caller's snapshot, later kept as lastGameState, no longer lists the bottom
        // player.
        state.Players.Remove(bottomPlayer);
        this.BottomPlayerId = bottomPlayer.PlayerId;
        this.BottomPlayerCodename = bottomPlayer.Codename;
        this.BottomPlayerUrl = bottomPlayer.ImageUrl;
        topPlayer = state.Players.FirstOrDefault<ShooterPlayerResponse>();
        // With only one player present, the bottom slot is filled and the top waits for a later
        // snapshot; the last weapon ids are not updated.
        if (topPlayer == null)
          return;
        // A previously known top id wins over list order.
        if (this.TopPlayerId > 0 && topPlayer.PlayerId != this.TopPlayerId)
          topPlayer = state.Players.Where<ShooterPlayerResponse>((Func<ShooterPlayerResponse, bool>) (player => player.PlayerId == this.TopPlayerId)).FirstOrDefault<ShooterPlayerResponse>();
        if (topPlayer == null)
        {
          if (Debugger.IsAttached)
            Debugger.Break();
          return;
        }
        this.TopPlayerId = topPlayer.PlayerId;
        this.TopPlayerCodename = topPlayer.Codename;
        this.TopPlayerUrl = topPlayer.ImageUrl;
      }
      // Boss-driven visuals. The first block reacts only to a change of status; the door calls
      // below repeat on every snapshot that keeps the same status.
      if (state.Boss != null)
      {
        if (gameStatus != this.CurrentGameStatus)
        {
          // A level change or the boss's death refreshes all three health bars without attack
          // animations.
          if (gameStatus == GameStatusEnum.ShowNextLevel || gameStatus == GameStatusEnum.EnemyDead)
          {
            this.UpdateTopPlayerHealth(new ShooterStats(topPlayer));
            this.UpdateBottomPlayerHealth(new ShooterStats(bottomPlayer));
            this.UpdateBossHealth(new ShooterStats(state.Boss));
          }
          else if (state.Boss.TargettingPlayerId > 0)
          {
            // Only the three boss-action statuses animate. A change to EnemyFire while the boss
            // targets the top player fires AttackTopPlayer and refreshes the bottom bar.
            if (gameStatus == GameStatusEnum.EnemyAppear || gameStatus == GameStatusEnum.EnemyFire || gameStatus == GameStatusEnum.PlayerTakeDamage)
            {
              if (state.Boss.TargettingPlayerId == topPlayer.PlayerId)
              {
                ShooterRoundResult damageModifiers = this.BuildPlayerAttackResult(state, topPlayer);
                if (damageModifiers.FireWeapon || damageModifiers.ShowWeapon)
                {
                  this.AttackTopPlayer(damageModifiers);
                  this.UpdateBottomPlayerHealth(new ShooterStats(bottomPlayer));
                }
                // UpdateHealth is true only for PlayerTakeDamage, so the health animation plays on
                // that change.
                if (damageModifiers.UpdateHealth)
                  this.AnimateTopPlayerHealthResult(damageModifiers);
              }
              else if (state.Boss.TargettingPlayerId == bottomPlayer.PlayerId)
              {
                // The untargeted top player's bar is refreshed before the bottom player's attack
                // is built.
                this.UpdateTopPlayerHealth(new ShooterStats(topPlayer));
                ShooterRoundResult damageModifiers = this.BuildPlayerAttackResult(state, bottomPlayer);
                if (damageModifiers.FireWeapon || damageModifiers.ShowWeapon)
                  this.AttackBottomPlayer(damageModifiers);
                if (damageModifiers.UpdateHealth)
                  this.AnimateBottomPlayerHealthResult(damageModifiers);
              }
              else if (Debugger.IsAttached)
                Debugger.Break();
            }
          }
          else if (state.Boss.TargettingPlayerId == 0)
          {
            // A target id of 0 sends both slots a result with weapon None; negative ids take
            // neither branch and call nothing.
            this.AttackTopPlayer(new ShooterRoundResult()
            {
              Weapon = ShooterWeaponEnum.None
            });
            this.AttackBottomPlayer(new ShooterRoundResult()
            {
              Weapon = ShooterWeaponEnum.None
            });
          }
        }
        else if (gameStatus == GameStatusEnum.EnemyFire || gameStatus == GameStatusEnum.EnemyPreFire || (gameStatus == GameStatusEnum.PlayerWeaponDisabled || gameStatus == GameStatusEnum.PlayerTakeDamage))
        {
          // While the status repeats, the doors are kept open toward the targeted player: false
          // for top, true for bottom. These calls happen on every such snapshot, so the callbacks
          // must tolerate repeats.
          if (state.Boss.TargettingPlayerId == topPlayer.PlayerId)
            this.EnsureBossDoorsOpen(false);
          else if (state.Boss.TargettingPlayerId == bottomPlayer.PlayerId)
            this.EnsureBossDoorsOpen(true);
        }
        else if (gameStatus == GameStatusEnum.EnemyPreAppear || gameStatus == GameStatusEnum.ShowNextLevel)
          this.EnsureBossDoorsClosed();
      }
      // The weapon buttons follow the bottom player only.
      ShooterWeaponEnum currentWeapon = ShooterWeaponConverter.GetEnum(bottomPlayer.CurrentWeaponId);
      if (gameStatus == GameStatusEnum.EnemyPreAppear || gameStatus == GameStatusEnum.EnemyAppear)
      {
        // The buttons are rebuilt only while the bottom player has no weapon and no local pick has
        // been made. Each is enabled when the player's health is above zero and the player owns
        // that weapon type with health above zero, so a laser at 0 health, or no laser entry at
        // all, leaves IsGunLaserEnabled false.
        if (currentWeapon == ShooterWeaponEnum.None && !this.weaponSelected)
        {
          this.IsGunCannonEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.GunCannon)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
          this.IsGunLaserEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.GunLaser)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
          this.IsGunElectEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.GunElect)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
          this.IsShieldCannonEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.ShieldCannon)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
          this.IsShieldLaserEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.ShieldLaser)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
          this.IsShieldElectEnabled = bottomPlayer.Health > 0 && (bottomPlayer.Weapons.Where<Weapon>((Func<Weapon, bool>) (weapon => weapon.WeaponType == ShooterWeaponEnum.ShieldElect)).FirstOrDefault<Weapon>()?.Health ?? 0) > 0;
        }
      }
      else if (gameStatus == GameStatusEnum.PlayerWeaponDisabled || gameStatus == GameStatusEnum.PlayerTakeDamage || gameStatus == GameStatusEnum.ShowNextLevel)
      {
        // Damage, disabled weapons and a new level end the round's choice: all buttons turn off
        // and weaponSelected is cleared, so the next EnemyPreAppear can enable them again.
        this.weaponSelected = false;
        this.IsGunCannonEnabled = false;
        this.IsGunLaserEnabled = false;
        this.IsGunElectEnabled = false;
        this.IsShieldCannonEnabled = false;
        this.IsShieldLaserEnabled = false;
        this.IsShieldElectEnabled = false;
      }
      if (state.Boss != null)
      {
        // A change in a player's CurrentWeaponId since the last processed snapshot plays that
        // player's attack on the boss. Going from 0 to a weapon id fires once, and the unchanged
        // id on later snapshots does not repeat it.
        if (this.lastBottomWeaponId != bottomPlayer.CurrentWeaponId)
        {
          ShooterRoundResult result = this.BuildBossAttackResult(state, bottomPlayer);
          this.AttackBossFromBottom(result);
        }
        if (this.lastTopWeaponId != topPlayer.CurrentWeaponId)
        {
          ShooterRoundResult result = this.BuildBossAttackResult(state, topPlayer);
          this.AttackBossFromTop(result);
        }
      }
      // Stored after the comparison, so the next snapshot detects only new changes. The early
      // returns above skip this step, so those snapshots don't count as seen.
      this.lastBottomWeaponId = bottomPlayer.CurrentWeaponId;
      this.lastTopWeaponId = topPlayer.CurrentWeaponId;
    }

    /// <summary>
    /// Builds the payload for a player hitting the boss, from the player's current weapon and the
    /// boss's state after the round.
    /// </summary>
    private ShooterRoundResult BuildBossAttackResult(ShooterGameStateResponse state, ShooterPlayerResponse player)
    {
      ShooterWeaponEnum weaponType = ShooterWeaponConverter.GetEnum(player.CurrentWeaponId);
      // The ratios use the boss's own values: health 300 of 1200 gives 0.25, and weapons at 40/100
      // and 60/100 give weapon health 100 and a ratio of 0.5.
      ShooterRoundResult result = new ShooterRoundResult() { Weapon = weaponType, FireWeapon = weaponType != ShooterWeaponEnum.None, ShowWeapon = weaponType != ShooterWeaponEnum.None, ResultingHealth = state.Boss.Health, ResultingHealthPct = (double) state.Boss.Health / (double) state.Boss.MaxHealth, ResultingWeaponHealth = Enumerable.Sum<Weapon>((IEnumerable<Weapon>) state.Boss.Weapons, (Func<Weapon, int>) (weapon => weapon.Health)), ResultingWeaponHealthPct = (double) Enumerable.Sum<Weapon>((IEnumerable<Weapon>) state.Boss.Weapons, (Func<Weapon, int>) (weapon => weapon.Health)) / (double) Enumerable.Sum<Weapon>((IEnumerable<Weapon>) state.Boss.Weapons, (Func<Weapon, int>) (weapon => weapon.MaxHealth)), Round = state.BattleRound, PlayerStats = new ShooterStats(player) };
      // A dead or overkilled boss reads as exactly zero, even when the server sends negative
      // health.
      if (state.Boss.Health <= 0)
      {
        result.ResultingHealth = 0;
        result.ResultingHealthPct = 0.0;
        result.ResultingWeaponHealth = 0;
        result.ResultingWeaponHealthPct = 0.0;
      }
      if (result.FireWeapon)
      {
        // Damage is summed only when a weapon fires, and only over this player's modifiers of each
        // kind. Two DamageToBossTurret entries of 15 and 10 give HealthDamage 25.
        result.WeaponDamage = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.DamageToBossWeapon) && modifier.PlayerId == player.PlayerId)), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
        result.HealthDamage = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.DamageToBossTurret) && modifier.PlayerId == player.PlayerId)), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
      }
      return result;
    }

    /// <summary>
    /// Builds the payload for the boss hitting a player, with the boss's current weapon. The three
    /// flags come from the snapshot's status: EnemyAppear sets only ShowWeapon, EnemyFire only
    /// FireWeapon, and PlayerTakeDamage only UpdateHealth.
    /// </summary>
    private ShooterRoundResult BuildPlayerAttackResult(ShooterGameStateResponse state, ShooterPlayerResponse player)
    {
      ShooterWeaponEnum weaponType = ShooterWeaponConverter.GetEnum(state.Boss.CurrentWeaponId);
      // Weapon totals cover non-shield entries and shield totals cover shield entries. Two guns at
      // 30/50 and 20/50 plus a shield at 10/40 give weapon health 50 at 0.5 and shield health 10
      // at 0.25.
      ShooterRoundResult result = new ShooterRoundResult() { Weapon = weaponType, FireWeapon = state.GameStatusId == GameStatusConverter.GetId(GameStatusEnum.EnemyFire), ShowWeapon = state.GameStatusId == GameStatusConverter.GetId(GameStatusEnum.EnemyAppear), UpdateHealth = state.GameStatusId == GameStatusConverter.GetId(GameStatusEnum.PlayerTakeDamage), ResultingHealth = player.Health, ResultingHealthPct = (double) player.Health / (double) player.MaxHealth, ResultingWeaponHealth = Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => !weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.Health)), ResultingWeaponHealthPct = (double) Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => !weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.Health)) / (double) Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => !weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.MaxHealth)), ResultingShieldHealth = Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.Health)), ResultingShieldHealthPct = (double) Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.Health)) / (double) Enumerable.Sum<Weapon>(Enumerable.Where<Weapon>((IEnumerable<Weapon>) player.Weapons, (Func<Weapon, bool>) (weapon => weapon.IsShield)), (Func<Weapon, int>) (weapon => weapon.MaxHealth)), Round = state.BattleRound, PlayerStats = new ShooterStats(player) };
      if (result.UpdateHealth)
      {
        List<ShooterPlayerRoundHealthModifier> roundHealthModifier = state.Boss.PlayerRoundHealthModifier;
        if ((roundHealthModifier != null ? roundHealthModifier.Count : 0) > 0)
        {
          // These totals add up every modifier entry of each kind in the round, with no player
          // filter; StarsEarned sums the EarnedStar entries the same way.
          result.HealthDamage = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.DamageToPlayerTurret))), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
          result.WeaponDamage = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.DamageToPlayerWeapon))), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
          result.ShieldDamage = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.DamageToPlayerShield))), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
          result.StarsEarned = Enumerable.Sum<ShooterPlayerRoundHealthModifier>(Enumerable.Where<ShooterPlayerRoundHealthModifier>((IEnumerable<ShooterPlayerRoundHealthModifier>) state.Boss.PlayerRoundHealthModifier, (Func<ShooterPlayerRoundHealthModifier, bool>) (modifier => modifier.ModifierId == ShooterHealthModifierConverter.GetId(ShooterHealthModifierEnum.EarnedStar))), (Func<ShooterPlayerRoundHealthModifier, int>) (modifier => modifier.Health));
        }
      }
      // A dead player reads as zero health, weapon and shield, whatever values the server sent.
      if (player.Health <= 0)
      {
        result.ResultingHealth = 0;
        result.ResultingHealthPct = 0.0;
        result.ResultingWeaponHealth = 0;
        result.ResultingWeaponHealthPct = 0.0;
        result.ResultingShieldHealth = 0;
        result.ResultingShieldHealthPct = 0.0;
      }
      return result;
    }

    /// <summary>
    /// Re-announces every flag derived from CurrentGameStatus, whose setter notifies only itself.
    /// StartInProgress is not in this list; the join and timer paths raise it themselves.
    /// </summary>
    private void RaiseStatusProperties()
    {
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsNone));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsConnecting));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsConnected));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsWaiting));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsPreBattle));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsCountingDown));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsStartNewLevel));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.IsExpired));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowConnecting));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowConnectButton));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowStartButton));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowGameOver));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowBigGameText));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowStartGameOverlay));
    }

    /// <summary>
    /// Fire-and-forget wrapper; failures inside JoinGameAsync are handed to SafeTaskRunner with
    /// Error severity.
    /// </summary>
    internal void JoinGame()
    {
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.JoinGameAsync()), "QuitGameToLounge", LogSeverityEnum.Error);
    }

    private async Task JoinGameAsync()
    {
      ShooterJoinGameRequest sr = new ShooterJoinGameRequest()
      {
        Codename = AppContext.GameState.Hud.Codename,
        JoinCodename = this.JoinGameCodename,
        Version = AppContext.Services.Session.UserId
      };
      // Tagged so that the join reply's round trip appears in PingStats.
      this.TagRequestForPing(sr);
      bool ok = await AppContext.Services.SyncLock.JoinGame(sr);
      // A successful send starts the five-second StartInProgress window, hiding the start button
      // until the timer below runs. A failed send goes through DisconnectGame back to None.
      if (ok)
      {
        this.startRequestedAt = DateTime.UtcNow;
        this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.StartInProgress));
        this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowStartButton));
        AppContext.Services.PropertyNotifier.ScheduleAction(5, 0, new Action(this.OnStartTimerExpired), "StartGameOverlayOnTimerExpired", false);
      }
      else
        this.DisconnectGame();
    }

    /// <summary>
    /// Only the pong timer is released; requests already started fire-and-forget are not cancelled.
    /// </summary>
    public void Dispose()
    {
      this.StopPongTimer();
    }

    public ShooterGameHud()
    {
      // MinValue keeps StartInProgress false, the abort button starts visible, and the precheck
      // texts start as SettingValue62 until ShowDistanceStatus fills them. MaxValue stands for no
      // distance deadline yet.
      this.startRequestedAt = DateTime.MinValue;
      this.showAbort = true;
      this.precheckDistanceCheckStatus = SettingsStore.Instance.SettingValue62;
      this.precheckMyAccuracyText = SettingsStore.Instance.SettingValue62;
      this.precheckMyLatencyText = SettingsStore.Instance.SettingValue62;
      this.precheckMyLatencySecText = SettingsStore.Instance.SettingValue62;
      this.precheckJoinAccuracyText = SettingsStore.Instance.SettingValue62;
      this.precheckJoinLatencyText = SettingsStore.Instance.SettingValue62;
      this.precheckJoinLatencySecText = SettingsStore.Instance.SettingValue62;
      this.precheckSeparateByMetersText = SettingsStore.Instance.SettingValue62;
      // The abort label is upper-cased here, and again whenever RefreshGpsStatus appends the
      // countdown.
      this.precheckAbortButtonText = SettingsStore.Instance.SettingText592.ToUpper();
      this.distanceCheckDeadline = DateTime.MaxValue;
      this.PingSentTime = DateTime.MinValue;
      this.lastPingTime = DateTime.MinValue;
    }

    /// <summary>
    /// Runs five seconds after a join. If no state has moved the status past Connected, the start
    /// attempt is dropped and the start button returns; a lost connection (None) is also closed.
    /// Any other status leaves things unchanged.
    /// </summary>
    private void OnStartTimerExpired()
    {
      GameStatusEnum currentGameStatus = this.CurrentGameStatus;
      if (currentGameStatus != GameStatusEnum.None && currentGameStatus != GameStatusEnum.Connected)
        return;
      this.startRequestedAt = DateTime.MinValue;
      if (currentGameStatus == GameStatusEnum.None)
        this.DisconnectGame();
      // StartInProgress has no setter, so both it and ShowStartButton are raised by hand.
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.StartInProgress));
      this.RaisePropertyChanged<bool>((Expression<Func<bool>>) (() => this.ShowStartButton));
    }

    /// <summary>
    /// A non-warning message counts as a join failure: through JoinGameFailed it hides the start
    /// button, and it is copied into JoinError. A warning clears JoinGameFailed and leaves
    /// JoinError as it was.
    /// </summary>
    internal void ShowErrorMessage(ShooterErrorMessageResponse response)
    {
      this.ErrorIsWarning = response.IsWarning;
      this.ErrorMessage = ShooterMessageConverter.GetText(ShooterMessageConverter.GetEnum(response.MessageKeyId), response.FailoverMessage);
      this.JoinGameFailed = !response.IsWarning;
      if (this.JoinGameFailed)
        this.JoinError = this.ErrorMessage;
      this.StatusText1 = (string) null;
      this.StatusText2 = (string) null;
    }

    /// <summary>
    /// Fills the pre-battle distance panel and arms the abort countdown. A null response changes
    /// nothing.
    /// </summary>
    internal void ShowDistanceStatus(ShooterDistanceStatusResponse response)
    {
      if (response == null)
        return;
      // Passes at zero or below, so 0 passes and 25 fails. The meters text is formatted from the
      // same number either way.
      this.PrecheckDistancePassed = response.AdditionalSeparationMetersAfterPenaltiesRequired <= 0;
      this.PrecheckDistanceCheckStatus = !this.PrecheckDistancePassed ? SettingsStore.Instance.Setting54Value3 : SettingsStore.Instance.Setting57Value3;
      this.PrecheckSeparateByMetersText = SettingsStore.Instance.SettingText244 + StringTable.GetString(870) + string.Format(SettingsStore.Instance.Setting76Value3, response.AdditionalSeparationMetersAfterPenaltiesRequired);
      // The local player's row is matched by the HUD codename and the partner's by
      // JoinGameCodename. A missing row leaves that side's texts as they were.
      PlayerDistanceStats playerDistanceStats1 = response.PlayerStats.Where<PlayerDistanceStats>((Func<PlayerDistanceStats, bool>) (stats => stats.Codename == AppContext.GameState.Hud.Codename)).FirstOrDefault<PlayerDistanceStats>();
      if (playerDistanceStats1 != null)
      {
        this.PrecheckMyAccuracyText = ShooterGpsQualityConverter.GetText(ShooterGpsQualityConverter.GetEnum(playerDistanceStats1.GpsAccuracyStatusId));
        this.PrecheckMyLatencyText = ShooterGpsQualityConverter.GetText(ShooterGpsQualityConverter.GetEnum(playerDistanceStats1.GpsAgeStatusId));
        this.PrecheckMyLatencySecText = string.Format(SettingsStore.Instance.SettingText254, playerDistanceStats1.GpsAgeSeconds);
      }
      PlayerDistanceStats playerDistanceStats2 = response.PlayerStats.Where<PlayerDistanceStats>((Func<PlayerDistanceStats, bool>) (stats => stats.Codename == this.JoinGameCodename)).FirstOrDefault<PlayerDistanceStats>();
      if (playerDistanceStats2 != null)
      {
        this.PrecheckJoinAccuracyText = ShooterGpsQualityConverter.GetText(ShooterGpsQualityConverter.GetEnum(playerDistanceStats2.GpsAccuracyStatusId));
        this.PrecheckJoinLatencyText = ShooterGpsQualityConverter.GetText(ShooterGpsQualityConverter.GetEnum(playerDistanceStats2.GpsAgeStatusId));
        this.PrecheckJoinLatencySecText = string.Format(SettingsStore.Instance.SettingText254, playerDistanceStats2.GpsAgeSeconds);
      }
      DateTime utcNow = AppContext.GameState.Hud.CurrentServerTimeUtc;
      // The deadline is server time plus CountDown seconds, so CountDown 90 arms a 90-second
      // countdown that RefreshGpsStatus shows on the abort label.
      this.distanceCheckDeadline = utcNow.AddSeconds((double) response.CountDown);
    }

    /// <summary>
    /// Times only the reply to the most recently tagged request, using the local UTC clock at both
    /// ends. Milliseconds are truncated: sent at t and answered at t+180.6 ms shows "Ping: 180".
    /// </summary>
    internal void MeasurePing(ShooterResponseBase response)
    {
      if (!(response.UUID == this.PingRequestUuid))
        return;
      double totalMilliseconds = (DateTime.UtcNow - this.PingSentTime).TotalMilliseconds;
      this.PingStats = "Ping: " + ((int) totalMilliseconds).ToString();
    }

    private void TagRequestForPing(ShooterRequestBase request)
    {
      request.PingBack = true;
      // A GUID with its hyphens removed, 32 hex characters, stored for MeasurePing to match. Each
      // call overwrites the previous UUID and send time.
      request.UUID = Guid.NewGuid().ToString().Replace("-", string.Empty);
      this.PingRequestUuid = request.UUID;
      this.PingSentTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Copies the latest location reading into the GPS properties, grades its accuracy and age
    /// against the quality thresholds, and updates the abort countdown.
    /// </summary>
    public void RefreshGpsStatus()
    {
      ILocationTracker gps = AppContext.Services.Location;
      // Accuracy is truncated to whole meters, so 4.9 m becomes 4 before grading.
      this.GpsAccuracyM = (int) gps.AccuracyMeters;
      this.GpsLatitude = gps.Latitude;
      this.GpsLongitude = gps.Longitude;
      this.GpsTimeStamp = gps.LastFixUtc;
      // Grades use strict less-than and the first match wins. An accuracy exactly at the Excellent
      // limit is graded against the Good limit, and anything at or past the Ok limit gets the last
      // grade.
      if (this.GpsAccuracyM < ShooterGpsQualityConverter.GetMaxMetersForQuality(ShooterGpsQualityEnum.Excellent))
        this.GpsAccuracyScore = SettingsStore.Instance.Setting55Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting53Value3;
      else if (this.GpsAccuracyM < ShooterGpsQualityConverter.GetMaxMetersForQuality(ShooterGpsQualityEnum.Good))
        this.GpsAccuracyScore = SettingsStore.Instance.Setting55Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting51Text2;
      else if (this.GpsAccuracyM < ShooterGpsQualityConverter.GetMaxMetersForQuality(ShooterGpsQualityEnum.Ok))
        this.GpsAccuracyScore = SettingsStore.Instance.Setting55Value3 + StringTable.GetString(880) + SettingsStore.Instance.CacheEntry03Text;
      else
        this.GpsAccuracyScore = SettingsStore.Instance.Setting55Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting52Value3;
      // The gap is taken as an absolute value, so a reading stamped ahead of server time is graded
      // by the size of the gap: 3 s ahead grades like 3 s old.
      long gpsAgeSeconds = (long) Math.Abs(AppContext.GameState.Hud.CurrentServerTimeUtc.Subtract(this.GpsTimeStamp).TotalSeconds);
      if (gpsAgeSeconds < ShooterGpsQualityConverter.GetMaxSecondsForQuality(ShooterGpsQualityEnum.Excellent))
        this.GpsTimeScore = SettingsStore.Instance.Setting56Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting53Value3;
      else if (gpsAgeSeconds < ShooterGpsQualityConverter.GetMaxSecondsForQuality(ShooterGpsQualityEnum.Good))
        this.GpsTimeScore = SettingsStore.Instance.Setting56Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting51Text2;
      else if (gpsAgeSeconds < ShooterGpsQualityConverter.GetMaxSecondsForQuality(ShooterGpsQualityEnum.Ok))
        this.GpsTimeScore = SettingsStore.Instance.Setting56Value3 + StringTable.GetString(880) + SettingsStore.Instance.CacheEntry03Text;
      else
        this.GpsTimeScore = SettingsStore.Instance.Setting56Value3 + StringTable.GetString(880) + SettingsStore.Instance.Setting52Value3;
      // These two are computed on read and have no setter, so they are raised here to refresh.
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GpsDebugTimeBehindServer));
      this.RaisePropertyChanged<string>((Expression<Func<string>>) (() => this.GpsDebugTimeSinceNewLocation));
      // Whole seconds left before the distance deadline. Only values from 0 to 599 update the
      // label, so 45 gives the upper-cased text followed by ": 45". Past the deadline, the label
      // keeps its last value.
      int totalSeconds = (int) this.distanceCheckDeadline.Subtract(AppContext.GameState.Hud.CurrentServerTimeUtc).TotalSeconds;
      if (totalSeconds < 0 || totalSeconds >= 600)
        return;
      this.PrecheckAbortButtonText = SettingsStore.Instance.SettingText592.ToUpper() + ": " + totalSeconds.ToString();
    }

    /// <summary>
    /// Runs on each timer tick. Before the first level it refreshes GPS on every tick. Pings go out
    /// at most every 10 s, or every 2 s in PreBattle, and only before the first level or during
    /// ShowNextLevel.
    /// </summary>
    private void OnPongTimer()
    {
      if (this.currentLevel == 0)
        this.RefreshGpsStatus();
      int num = 10;
      if (this.CurrentGameStatus == GameStatusEnum.PreBattle)
        num = 2;
      // In PreBattle with the last ping at t, ticks up to and including t+2s send nothing.
      if (this.lastPingTime.AddSeconds((double) num) >= DateTime.UtcNow)
        return;
      if (this.currentLevel != 0 && this.CurrentGameStatus != GameStatusEnum.ShowNextLevel)
        return;
      // The time is stamped before sending, so a slow or failing send doesn't trigger extra pings
      // on the next ticks.
      this.lastPingTime = DateTime.UtcNow;
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.SendPingAsync()), "GetPongAsync", LogSeverityEnum.Information);
    }

    /// <summary>
    /// A ping is a bare request tagged for timing, carrying an empty GameKey before any snapshot
    /// has been processed.
    /// </summary>
    private async Task SendPingAsync()
    {
      ShooterRequestBase sr = new ShooterRequestBase()
      {
        GameKey = this.lastGameState?.GameKey ?? string.Empty,
        Codename = AppContext.GameState.Hud.Codename,
        Version = AppContext.Services.Session.UserId
      };
      this.TagRequestForPing(sr);
      await AppContext.Services.SyncLock.SendRequest(sr);
    }

    private void SelectWeapon(ShooterWeaponEnum weapon)
    {
      // Fire-and-forget; the once-per-round check happens inside SelectWeaponAsync.
      SafeTaskRunner.FireAndForgetWithArg<ShooterWeaponEnum>(new Func<ShooterWeaponEnum, Task>(this.SelectWeaponAsync), weapon, "SetWeapon", LogSeverityEnum.Information);
    }

    private async Task SelectWeaponAsync(ShooterWeaponEnum weapon)
    {
      // Only the first pick per round is sent, because the flag is set before the await. The
      // buttons then collapse to the chosen one: choosing ShieldLaser leaves only
      // IsShieldLaserEnabled true.
      if (this.weaponSelected)
        return;
      this.weaponSelected = true;
      this.IsGunCannonEnabled = ShooterWeaponEnum.GunCannon == weapon;
      this.IsGunLaserEnabled = ShooterWeaponEnum.GunLaser == weapon;
      this.IsGunElectEnabled = ShooterWeaponEnum.GunElect == weapon;
      this.IsShieldCannonEnabled = ShooterWeaponEnum.ShieldCannon == weapon;
      this.IsShieldLaserEnabled = ShooterWeaponEnum.ShieldLaser == weapon;
      this.IsShieldElectEnabled = ShooterWeaponEnum.ShieldElect == weapon;
      ShooterWeaponRequest weaponRequest = new ShooterWeaponRequest()
      {
        WeaponTypeId = ShooterWeaponConverter.GetId(weapon),
        GameKey = this.lastGameState?.GameKey ?? string.Empty,
        Codename = AppContext.GameState.Hud.Codename,
        Version = AppContext.Services.Session.UserId
      };
      this.TagRequestForPing((ShooterRequestBase) weaponRequest);
      await AppContext.Services.SyncLock.SendWeaponRequest(weaponRequest);
    }

    /// <summary>
    /// Each of these forwards one weapon type to SelectWeapon, which sends at most one pick per
    /// round.
    /// </summary>
    public void SelectShieldCannon()
    {
      this.SelectWeapon(ShooterWeaponEnum.ShieldCannon);
    }

    public void SelectShieldLaser()
    {
      this.SelectWeapon(ShooterWeaponEnum.ShieldLaser);
    }

    public void SelectShieldElect()
    {
      this.SelectWeapon(ShooterWeaponEnum.ShieldElect);
    }

    /// <summary>
    /// Sends a GunCannon pick through the same once-per-round path.
    /// </summary>
    public void Refresh()
    {
      this.SelectWeapon(ShooterWeaponEnum.GunCannon);
    }

    public void SelectGunLaser()
    {
      this.SelectWeapon(ShooterWeaponEnum.GunLaser);
    }

    public void SelectGunElect()
    {
      this.SelectWeapon(ShooterWeaponEnum.GunElect);
    }

    /// <summary>
    /// Swaps the abort button for its confirmation; CanAbort reads ShowAbort being false as the
    /// confirmation being up.
    /// </summary>
    public void ShowAbortConfirmation()
    {
      this.ShowAbort = false;
      this.ShowAbortConfirm = true;
    }

    /// <summary>
    /// Returns to the plain abort button without sending anything.
    /// </summary>
    public void CancelAbortConfirmation()
    {
      this.ShowAbort = true;
      this.ShowAbortConfirm = false;
    }

    /// <summary>
    /// Restores the abort button and hides the confirmation before the abort request is sent.
    /// </summary>
    public void BeginAbort()
    {
      this.ShowAbort = true;
      this.ShowAbortConfirm = false;
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.AbortGameAsync()), "CancelIWantToPlay", LogSeverityEnum.Error);
    }

    public void LeaveGame()
    {
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.LeaveGameAsync()), "StartIWantToPlay", LogSeverityEnum.Error);
    }

    /// <summary>
    /// Sends the leave request, tagged for ping timing, through SendMoveRequest for the last
    /// processed game key.
    /// </summary>
    public async Task LeaveGameAsync()
    {
      ShooterRequestBase sr = new ShooterRequestBase()
      {
        GameKey = this.lastGameState?.GameKey ?? string.Empty,
        Codename = AppContext.GameState.Hud.Codename,
        Version = AppContext.Services.Session.UserId
      };
      this.TagRequestForPing(sr);
      await AppContext.Services.SyncLock.SendMoveRequest(sr);
    }

    /// <summary>
    /// Sends the abort request without changing the confirmation state.
    /// </summary>
    public void AbortGame()
    {
      SafeTaskRunner.FireAndForget((Func<Task>) (() => this.AbortGameAsync()), "EndButtonPressed", LogSeverityEnum.Error);
    }

    /// <summary>
    /// Tagged like every other request, so the abort reply also updates PingStats.
    /// </summary>
    public async Task AbortGameAsync()
    {
      ShooterRequestBase shooterRequestBase = new ShooterRequestBase()
      {
        GameKey = this.lastGameState?.GameKey ?? string.Empty,
        Codename = AppContext.GameState.Hud.Codename,
        Version = AppContext.Services.Session.UserId
      };
      this.TagRequestForPing(shooterRequestBase);
      await AppContext.Services.SyncLock.SendActionRequest(shooterRequestBase);
    }
  }
}
