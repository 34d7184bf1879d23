/*
 * Integer result codes grouped into numeric blocks, each member with an explicit value. Members
 * can be reordered or inserted without shifting others, but changing a number changes which
 * integer maps to that name. Unspecified 0 is default(ResultCodes). Any int can be cast to the
 * type: a value with no member, such as 153, still converts, but Enum.IsDefined returns false and
 * ToString gives its digits, "153".
 */
namespace Zennorio.Client.Models.Svc
{
    public enum ResultCodes
    {
        Unspecified = 0,
        /// <summary>
        /// GenericSuccess 1 is the only code below the 100 block besides Unspecified.
        /// </summary>
        GenericSuccess = 1,

        // 100s reserved for server specific
        UnknownServerException = 100,
        UnknownGameException = 101,
        UnknownDataLoadFailure = 102,
        UnknownDataSaveFailure = 103,
        FeatureDisabled = 104,
        /// <summary>
        /// The 100 block runs contiguously from 100 to 105.
        /// </summary>
        DataTemporarilyUnavailable = 105,

        // 150 series reserved for General Load failures
        HudLoadFailure = 150,
        ZoneLoadFailure = 151,
        TargetZoneLoadFailure = 152,
        /// <summary>
        /// ContentLoadFailure is 154, and 153 has no member, so the 150 block is not contiguous.
        /// </summary>
        ContentLoadFailure = 154,

        // 160 series reserved for player specific
        PlayerLoadFailure = 160,
        PlayerDataSaveFailed = 161,
        PlayerDataSaveException = 162,
        FlightInsertError = 163,
        /// <summary>
        /// Player codes jump from 163 to 170 and again to 180, leaving 164 to 169 and 172 to 179
        /// without members.
        /// </summary>
        PlayerAccountNotFound = 170,
        PlayerMustBelongToAFaction = 171,
        PlayerCannotHaveNegativeXp = 180,
        PlayerCannotHaveNegativeQredits = 181,
        PlayerCannotHaveNegativeCubes = 182,
        PlayerCannotHaveInvalidRank = 183,

        // 200 series Registration or Login Codes
        RegistrationSuccessful = 200,
        CodenameExists = 201,
        CodenameNotExists = 202,
        CodenameIsNotAvailable = 203,
        CodenameIsInvalid = 204,
        CodenameIsNotAppropriate = 205,
        EmailAddressIsInvalid = 206,
        PasswordIsInvalid = 207,
        RegistrationGeneralFailure = 208,
        GenderIsInvalid = 209,
        BirthDateIsInvalid = 210,
        NoProofOfAge = 211,
        EULANotAccepted = 212,
        ReferralCodeNotValid = 213,
        PlayerFactionMustMatchRecruiter = 214,
        UnableToFindRecruiter = 215,
        OptInEmailSaved = 216,
        OptInEmailSaveFailure = 217,
        BannedUserOrDevice = 218,
        SharedDeviceTemporaryBan = 219,
        NotUsersMostRecentDevice = 220,
        UserDeviceNotFound = 221,
        FailedToChangePassword = 222,
        CannotSwitchFactions = 223,
        /// <summary>
        /// After 223 the block skips to 240, then to 250 and 251, and then to InvalidClientVersion
        /// 261, all still within the 200s.
        /// </summary>
        PhoneDateTimeOutOfSync = 240,
        MultipleUsers24HourBan = 241,
        UsernamePasswordFailure = 242,
        TooManyUsersOnDevice = 243,
        TooManyRequestsForAnonymousUser = 244,
        ServerUnderMaintenenace = 250,
        ServerOutage = 251,
        InvalidClientVersion = 261,

        // 300 series Reserved for Stats or Achievement Codes
        LeveledUp = 301,
        RankedUp = 302,
        ContentUnlocked = 340,
        GiftRecieved = 350,

        // 400 series Reserved for Settings/Prefs
        PlayerSettingsSaveSuccess = 440,
        PlayerSettingsSaveFailed = 441,
        PictureUpdatedSuccess = 442,
        PictureUpdatedFailure = 443,
        NotificationSettingsSaved = 444,
        NotificationSettingsFailedToSave = 445,

        //Friend relationship Codes 460s
        RelationshipAlreadyInvited = 460,
        RelationshipAlreadyAccepted = 461,
        RelationshipAlreadyUnfriended = 462,
        RelationshipAlreadyRejected = 463,
        RelationshipAlreadyBlocked = 464,
        RelationshipDoesntExist = 465,
        RelationshipFriendSuccess = 466,
        RelationshipUnfriendSuccess = 467,

        // 500 series Fort related codes
        FortCreated = 500,
        FortDeleted = 501,
        FortExists = 502,
        MaxForts = 503,
        HarvestSuccess = 504,
        FortDeleteError = 505,
        UnableToLocateFort = 506,
        PlayerDoesNotOwnHarvestedFort = 507,

        // 600 series player location;
        PlayerLocationNotFound = 601,
        TargetZoneNotFound = 602,
        IllegalLocation = 603,
        IllegalLatatude = 604,
        IllegalLongitude = 605,

        // 700 launch related codes
        LaunchSuccessful = 700,
        CheaterWarning = 701,
        NotEnoughBots = 750,
        NotEnoughEnergy = 751,
        InsufficientLevelToLaunchFormation = 752,
        RequiredConsumableMissing = 755,
        RequiredScopeUpgradeMissing = 756,
        TargetZoneOutOfRange = 757,

        //Verification Responses
        VerificationAppIsCloned = 760,
        VerificationCorrupted = 761,
        VerificationDeviceIsRooted = 762,
        VerificationInvalidApkSignature = 763,
        VerificationInvalidCertificate = 764,
        VerificationMissingData = 765,
        VerificationNonceMisMatch = 766,
        VerificationSSLHashFailed = 767,
        VerificationSSLPinningFailed = 768,
        VerificationTimestampIsOld = 769,

        /// <summary>
        /// The codes from 787 to 792 skip 790, and 793 to 796 have no members before LaunchDisabled
        /// 797.
        /// </summary>
        NoOpponentFound = 787,
        EnemyAlreadyDestroyed = 788,
        CannotAttackWhileSwitchingFactions = 789,
        LaunchUnexpectedFailure = 791,
        LaunchFromTabletNotAllowed = 792,
        LaunchDisabled = 797,

        /// <summary>
        /// MustVerifyHuman 798 and VerifyHumanCodeInvalid 799 close the 700s.
        /// </summary>
        MustVerifyHuman = 798,
        VerifyHumanCodeInvalid = 799,

        // 800 purchase related responses
        ItemPurchasedSuccesfully = 800,
        PlayerMayMakePurchase = 801,
        NotEnoughQredits = 810,
        NotEnoughCubes = 811,
        ExceededQreditsLimit = 812,
        ExceededCubesLimit = 813,
        BotTankAlreadyFull = 814,
        EnergyTankAlreadyFull = 815,
        ExchangeRateExpired = 816,
        ItemNotFound = 820,
        FactionNotAuthorizedToBuyItem = 821,
        ItemNotInInventory = 822,
        PurchaseExceedsMaxQty = 823,
        NotHighEnoughLevelToPurchase = 824,
        NotHighEnoughRankToPurchase = 825,
        InvalidCurrency = 826,
        ItemNotUseable = 827,
        CannotPurchaseSyncPacket = 829,

        //upgrade related responses
        InvalidUpgradeMissingPrereq = 840,
        UpgradeDoesNotMatchFamily = 841,
        UpgradeNotFound = 842,
        AlreadyHaveUpgrade = 843,

        //subscription related responses
        PartialTransactionProcessedFailure = 850,
        StorePurchaseFailed = 851,
        AppleReceiptContainedNoProductsRetryRequested = 852,
        GooglePlaySubscriptionPlayerConflict = 853,

        //Offerwall Responses
        OfferwallAwardApproved = 870,
        OfferwallInvalidReceipt = 871,

        //Messaging per user
        MessageRead = 900,
        MessageDeleted = 901,
        MessageNotFound = 902,
        InvalidMessage = 903,
        MessageSent = 904,
        MessageSettingsSaved = 905,
        MessageBlockedBySender = 906,
        MessageBlockedByRecipient = 907,
        MessagingNotEnabledByRecipent = 908,
        MessagingNotEnabledBySender = 909,
        MessagingSuspendedForAbuse = 910,
        MessagingDisabledInactivePlayer = 911,
        MessageDeleteFailed = 912,
        MessagingBlocked = 913,
        MessagingUnBlocked = 914,
        MessagingSettingsFailed = 915,
        MessagingAllowed = 916,
        MessagingBlockedByAdmin = 917,

        // Referral Results
        RecruitPlayers = 1000,

        // Offers
        OfferExpired = 1100,
        OfferEmpty = 1101,
        OfferClaimed = 1102,
        OfferClaimFailed = 1103,
        OfferClaimedSuccessfully = 1104,
        OfferSavedSuccessfully = 1105,
        OfferSaveFailed = 1106,
        InvalidOfferQuantity = 1107,
        InvalidOfferPointCap = 1108,

        //Atlantis
        AtlantisNotCurrent = 1200,
        AtlantisBattleEnded = 1201,
        AtlantisInvalidStackingZone = 1202,
        AtlantisPlayerNotElite = 1203,
        AtlantisPlayerNotGrunt = 1204,
        AtlantisInvalidFormationOrdnance = 1205,
        AtlantisInvalidFormationSupport = 1206,
        AtlantisPlayerUsedRefresh = 1207,

        //Chat
        ChatMemberNoPermission = 1300,
        ChatMemberChangeSuccess = 1301,
        ChatMemberChangeFailure = 1302,
        ChatMemberChangeAlreadyAMember = 1303,
        ChatMemberIsBanned = 1304,

        //Public Api Codes
        ApplicationKeyExists = 1400,
        ApplicationSiteExists = 1401,
        IpAddressInUse = 1402,
        InvalidIpAddress = 1403,
        IpNotInSameSubnet = 1404,
        PublicApiTempOffline = 1405,
        InvalidApiKey = 1406,
        InvalidApiSecret = 1407,
        ExceededRequestLimit = 1408,
        ApplicationSuspended = 1409,
        OwnerInactive = 1410,

        //Achievement
        AchievementUnknown = 2000,
        AchievementKills = 2001,
        AchievementRecruiting = 2002,
        AchievementResources = 2003,
        AchievementUpgrades = 2004,
        AchievementOrdnance = 2005,
        AchievementCaptures = 2006,
        AchievementFormations = 2007,
        AchievementTheater_of_War = 2008,
        AchievementEvents = 2009,
        AchievementPropaganda = 2010,
        AchievementEspionage = 2011,
        AchievementSkills = 2012,
        AchievementAtlantis = 2013
    }
}
