/*
 * Player rank, scope upgrade, purchase, referral and promotion payloads, plus the shared
 * RequestBase and ResponseBase types. ResponseBase decides success from its list of command
 * results and an authorization flag, and it can copy those two values from another IResponseBase.
 * PlayerRank and ScopeUpgradeItem extend plain server payloads with read-only display values:
 * parsed and local earned dates, price texts built from NumberFormatter, resource strings and
 * SettingsStore text, and category flags. ScopeUpgradeItem also raises PropertyChanged when
 * IsLocked is set, so a bound view can refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using App;

namespace Zennorio.Client.Models.Svc
{
	public class PlayerRank : PlayerRankResponse
	{
		/// <summary>
		/// Parses DateEarnedUtc again on each read. Null or empty text, and text that
		/// DateTime.TryParse rejects, both give null, so a bad date never throws here.
		/// </summary>
		public DateTime? EarnedOnUtcDate
		{
			get
			{
				DateTime? result;
				if (!string.IsNullOrEmpty(DateEarnedUtc))
				{
					DateTime value;
					result = ((!DateTime.TryParse(DateEarnedUtc, out value)) ? null : new DateTime?(value));
				}
				else
				{
					result = null;
				}
				return result;
			}
		}

		/// <summary>
		/// ToLocalTime treats an Unspecified kind as UTC. The invariant "d" pattern is MM/dd/yyyy,
		/// always ten characters, so Substring(0, 10) keeps the whole string. Returns null when
		/// there is no parsable date.
		/// </summary>
		public string EarnedOnUtcDateOnly
		{
			get
			{
				DateTime? earnedOnUtcDate = EarnedOnUtcDate;
				if (earnedOnUtcDate.HasValue)
				{
					DateTime value = EarnedOnUtcDate.Value;
					value = value.ToLocalTime();
					return value.ToString("d", System.Globalization.CultureInfo.InvariantCulture).Substring(0, 10);
				}
				return null;
			}
		}

		/// <summary>
		/// Any non-empty DateEarnedUtc counts as earned, even text that EarnedOnUtcDate cannot
		/// parse.
		/// </summary>
		public bool IsEarned => !string.IsNullOrEmpty(DateEarnedUtc);

		public string RankPointsRequiredText => string.Format(SettingsStore.Instance.CacheEntry28Text, RankPointsNeeded);
	}

	public class PlayerRankResponse
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string ShortName { get; set; }

		public string ImageUrl { get; set; }

		public int RankPointsNeeded { get; set; }

		public string DateEarnedUtc { get; set; }
	}

	public class PlayerRanksResponse : ResponseBase
	{
		public int PlayerId { get; set; }

		public List<PlayerRank> Ranks { get; set; }
	}

	public class PlayerScopeUpgradesResponse : ResponseBase
	{
		public int MissileRangeBonusMiles { get; set; }

		public int BonusScopeRegenDayPct { get; set; }

		public string RegenUpgradeExpiresUtc { get; set; }

		public List<PlayerScopeUpgradeEntry> Entries { get; set; }

		/// <summary>
		/// Entries starts as an empty list, so a newly built instance can be enumerated before it
		/// is filled.
		/// </summary>
		public PlayerScopeUpgradesResponse()
		{
			Entries = new List<PlayerScopeUpgradeEntry>();
		}
	}

	public class PlayerScopeUpgradeEntry
	{
		public int UpgradeFamilyId { get; set; }

		public int UpgradeId { get; set; }
	}

	public class PlayerSearchResponse : ResponseBase
	{
		public List<PlayerProfile> Players { get; set; }
	}

	public class PromotionListResponse : ResponseBase
	{
		public List<PromotionResponse> Promotions { get; set; }
	}

	public class PromotionResponse
	{
		public string Message { get; set; }

		public string LinkUrl { get; set; }

		public string LinkText { get; set; }

		public string ImageUrl { get; set; }
	}

	public class PurchaseConsumableRequest : RequestBase
	{
		public int ConsumableItemId { get; set; }

		public int Quantity { get; set; }

		public int CurrencyType { get; set; }
	}

	public class PurchaseGameItemRequest : RequestBase
	{
		public int GameItemType { get; set; }

		public int GameItemId { get; set; }

		public int CurrencyTypeId { get; set; }
	}

	public class PurchaseUpgradeRequest : RequestBase
	{
		public int UpgradeId { get; set; }

		public int CurrencyType { get; set; }
	}

	public class ReferralVerificationResponse : ResponseBase
	{
		public int? FactionId { get; set; }

		public bool PlayerCanSetFaction { get; set; }

		public string Message { get; set; }

		public string ImageUrl { get; set; }
	}

	public class ReportAbuseRequest : RequestBase
	{
		public string MessageId { get; set; }

		public int AbuseTypeId { get; set; }
	}

	public class RequestBase
	{
		public string NetworkSignalLog { get; set; }

		public int Channel { get; set; }

		public int Size { get; set; }

		public string SystemSignature { get; set; }

		public string SystemThumbprint { get; set; }
	}

	public class ResponseBase : IResponseBase
	{
		public HudResponse HUD { get; set; }

		public Zone CurrentZone { get; set; }

		public List<CommandResult> ResponseStatuses { get; set; }

		public bool AuthorizationFailed { get; set; }

		/// <summary>
		/// Both conditions must hold: no Failure entry in ResponseStatuses, and AuthorizationFailed
		/// false.
		/// </summary>
		public bool Success => CheckForSuccessfullResponse() && !AuthorizationFailed;

		public ResponseBase()
		{
			ResponseStatuses = new List<CommandResult>();
		}

		/// <summary>
		/// Does not chain to the parameterless constructor; ResponseStatuses comes from the seed
		/// instead. A null seed throws NullReferenceException, and HUD and CurrentZone are not
		/// copied.
		/// </summary>
		public ResponseBase(IResponseBase seed)
		{
			UpdateResponseBaseFromSeed(seed);
		}

		public void UpdateResponseBaseFromSeed(IResponseBase seed)
		{
			// A seed without statuses gets an empty list, so ResponseStatuses is non-null after
			// the copy.
			ResponseStatuses = seed.ResponseStatuses ?? new List<CommandResult>();
			AuthorizationFailed = seed.AuthorizationFailed;
		}

		/// <summary>
		/// A null list counts as success. Otherwise one Failure result fails the whole response;
		/// for example, two results where one has MessageType Failure give false.
		/// </summary>
		public bool CheckForSuccessfullResponse()
		{
			if (ResponseStatuses != null)
			{
				return ResponseStatuses.Where((CommandResult r) => r.MessageType == MessageTypes.Failure).Count() == 0;
			}
			return true;
		}
	}

	public class SaveFavoriteZonesRequest : RequestBase
	{
		public int ZoneId { get; set; }
	}

	public class SavePreferencesRequest : RequestBase
	{
		public string Culture { get; set; }
	}

	public class SaveReferralCodeRequest : RequestBase
	{
		public string ReferralCode { get; set; }
	}

	public class ScopeUpgradeItem : ScopeUpgradesContentResponse, INotifyPropertyChanged
	{
		private bool _isLocked;

		/// <summary>
		/// A price counts as purchasable only when it is above 0 and below int.MaxValue. So 0, a
		/// negative price or int.MaxValue each mark that currency as unavailable.
		/// </summary>
		public bool PurchaseableForQredits => QreditPrice > 0 && QreditPrice < int.MaxValue;

		public bool PurchaseableForCubes => CubePrice > 0 && CubePrice < int.MaxValue;

		public bool PurchaseableForCoins => CoinPrice > 0 && CoinPrice < int.MaxValue;

		/// <summary>
		/// CubePrice 5 takes the first branch, with Text123 as the upper-cased suffix, and
		/// CubePrice 1 takes the second, with ConfigValue162. When cubes can't be bought, the text
		/// is the ScopeUpgrade_EarnQredits resource.
		/// </summary>
		public string CubePriceText
		{
			get
			{
				if (PurchaseableForCubes)
				{
					if (CubePrice > 1)
					{
						return NumberFormatter.FormatOrDefault(CubePrice, 1, "n0") + Properties.Resources.ScopeUpgrade_CubesPluralText + SettingsStore.Instance.Text123.ToUpper();
					}
					return NumberFormatter.FormatOrDefault(CubePrice, 1, "n0") + Properties.Resources.ScopeUpgrade_CubesPluralText + SettingsStore.Instance.ConfigValue162.ToUpper();
				}
				return Properties.Resources.ScopeUpgrade_EarnQredits;
			}
		}

		public string CubePriceFormatted => NumberFormatter.FormatOrDefault(CubePrice, 1, "n");

		/// <summary>
		/// When qredits can't be bought, this returns the ScopeUpgrade_EarnCubes resource. Unlike
		/// cubes and coins, there is no separate suffix for a price of one.
		/// </summary>
		public string QreditPriceText
		{
			get
			{
				if (PurchaseableForQredits)
				{
					return NumberFormatter.FormatOrDefault(QreditPrice, 1, "n0") + Properties.Resources.ScopeUpgrade_QreditsPluralText + SettingsStore.Instance.Value22.ToUpper();
				}
				return Properties.Resources.ScopeUpgrade_EarnCubes;
			}
		}

		public string QreditPriceFormatted => NumberFormatter.FormatOrDefault(QreditPrice, 1, "n");

		/// <summary>
		/// Same shape as CubePriceText: SettingText672 above one coin, SettingText662 at exactly
		/// one, and ScopeUpgrade_EarnCoins when coins can't be bought.
		/// </summary>
		public string CoinPriceText
		{
			get
			{
				if (PurchaseableForCoins)
				{
					if (CoinPrice > 1)
					{
						return NumberFormatter.FormatOrDefault(CoinPrice, 1, "n0") + Properties.Resources.CoinText + SettingsStore.Instance.SettingText672.ToUpper();
					}
					return NumberFormatter.FormatOrDefault(CoinPrice, 1, "n0") + Properties.Resources.CoinText + SettingsStore.Instance.SettingText662.ToUpper();
				}
				return Properties.Resources.ScopeUpgrade_EarnCoins;
			}
		}

		public string CoinPriceFormatted => NumberFormatter.FormatOrDefault(CoinPrice, 1, "n");

		/// <summary>
		/// Checks only qredits and cubes; coins play no part.
		/// </summary>
		public bool PurchaseableForBoth => PurchaseableForQredits && PurchaseableForCubes;

		public bool IsLocked
		{
			get
			{
				return _isLocked;
			}
			// Raises PropertyChanged on every set, even when the value is unchanged.
			set
			{
				_isLocked = value;
				NotifyPropertyChanged("IsLocked");
			}
		}

		public string PreviousShortDescription { get; set; }

		public string PreviousLevel { get; set; }

		public bool IsLastUpgradeInFamily { get; set; }

		/// <summary>
		/// CategoryId 1, 2 and 3 map to these three flags; any other id leaves all three false.
		/// </summary>
		public bool IsCapacityUpgrade => CategoryId == 1;

		public bool IsComponentUpgrade => CategoryId == 2;

		public bool IsEnhancerUpgrade => CategoryId == 3;

		/// <summary>
		/// The enums and localized names are looked up through ScopeUpgradeConverter on every read,
		/// from UpgradeFamilyId or UpgradeId.
		/// </summary>
		public Enums.ScopeUpgradeFamilyEnum ScopeUpgradeFamilyEnum => Enums.ScopeUpgradeConverter.GetScopeUpgradeFamilyEnum(UpgradeFamilyId);

		public Enums.ScopeUpgradeEnum ScopeUpgradeEnum => Enums.ScopeUpgradeConverter.GetScopeUpgradeEnum(UpgradeId);

		public string NameLocalized => Enums.ScopeUpgradeConverter.GetUpgradeFamilyName(ScopeUpgradeFamilyEnum);

		public string DescriptionLocalized => Enums.ScopeUpgradeConverter.GetUpgradeDescription(ScopeUpgradeFamilyEnum);

		public string ShortDescriptionLocalized => Enums.ScopeUpgradeConverter.GetUpgradeShortDescription(ScopeUpgradeEnum);

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A handler that throws is traced, and with a debugger attached execution breaks there.
		/// The exception is not rethrown, so the IsLocked setter still completes.
		/// </summary>
		protected void NotifyPropertyChanged(string info)
		{
			if (this.PropertyChanged != null)
			{
				try
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(info));
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(Enums.ProgramTraceType.NotifyPropertyChanged, "ScopeUpgradeItem Exception: " + ex.Message);
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
				}
			}
		}
	}
}
