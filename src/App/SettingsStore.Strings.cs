namespace App
{
	public partial class SettingsStore
	{
		/// <summary>
		/// Static texts, read as SettingsStore.Strings.X or through "using static". Their text
		/// table is not in the source, so each returns its own name. Texts that exist as instance
		/// properties are read through SettingsStore.Instance instead.
		/// </summary>
		public static class Strings
		{
			// Duration units (DateDisplay).
			public static string AMinute => nameof(AMinute);
			public static string Minutes => nameof(Minutes);
			public static string AnHour => nameof(AnHour);
			public static string Hours => nameof(Hours);
			public static string ADay => nameof(ADay);
			public static string Days => nameof(Days);

			// Distance units (DistanceDisplay).
			public static string STR_KILOMETERS => nameof(STR_KILOMETERS);
			public static string STR_MILES => nameof(STR_MILES);

			// Formation states (ResourceLabels).
			public static string STR_FORMATION_ACTIVATED_SUCCESSFULLY => nameof(STR_FORMATION_ACTIVATED_SUCCESSFULLY);
			public static string STR_FORMATION_ACTIVE_NOT_ENOUGH_ENERGY => nameof(STR_FORMATION_ACTIVE_NOT_ENOUGH_ENERGY);
			public static string STR_FORMATION_NEED_ACTIVATION => nameof(STR_FORMATION_NEED_ACTIVATION);

			// Zones, search, location, upgrades and store.
			public static string AllUpgradesTitle => nameof(AllUpgradesTitle);
			public static string BestValueLabel => nameof(BestValueLabel);
			public static string ComingSoon => nameof(ComingSoon);
			public static string Country => nameof(Country);
			public static string EnterSearchCriteria => nameof(EnterSearchCriteria);
			public static string EnterSearchText => nameof(EnterSearchText);
			public static string Faceless => nameof(Faceless);
			public static string FavoriteZonesFull => nameof(FavoriteZonesFull);
			public static string InvalidZoneId => nameof(InvalidZoneId);
			public static string Legion => nameof(Legion);
			public static string LocationPermissionDenied => nameof(LocationPermissionDenied);
			public static string LocationServicesDisabled => nameof(LocationServicesDisabled);
			public static string LocationUnavailable => nameof(LocationUnavailable);
			public static string NoMoreUpgrades => nameof(NoMoreUpgrades);
			public static string NoZoneFound => nameof(NoZoneFound);
			public static string NoZonesFound => nameof(NoZonesFound);
			public static string PlayerIsAlreadySubscribed => nameof(PlayerIsAlreadySubscribed);
			public static string Region => nameof(Region);
			public static string Searching => nameof(Searching);
			public static string SelectCountry => nameof(SelectCountry);
			public static string SelectCountryPrompt => nameof(SelectCountryPrompt);
			public static string ShopSubscriptionPaidDescription => nameof(ShopSubscriptionPaidDescription);
			public static string StoreSku051 => nameof(StoreSku051);
			public static string StoreSkuCantBeBought => nameof(StoreSkuCantBeBought);
			public static string StoreUnlockDozensBadgeEffectsMore => nameof(StoreUnlockDozensBadgeEffectsMore);
			public static string SubscriptionActivePriceFormat => nameof(SubscriptionActivePriceFormat);
			public static string SubscriptionRenewsEveryMonth => nameof(SubscriptionRenewsEveryMonth);
			public static string Swarm => nameof(Swarm);
			public static string Uncontrolled => nameof(Uncontrolled);
			public static string ZoneSearchPlaceholder => nameof(ZoneSearchPlaceholder);

			// Names as the callers spell them (CostConfirmLayout, WeaponPanel).
			public static string arn => nameof(arn);
			public static string ax => nameof(ax);
			public static string bl => nameof(bl);
			public static string bwl => nameof(bwl);
			public static string bwz => nameof(bwz);
			public static string bxb => nameof(bxb);
			public static string cb => nameof(cb);
			public static string cd => nameof(cd);
			public static string cp => nameof(cp);
			public static string rj => nameof(rj);
			public static string wz => nameof(wz);
		}
	}
}
