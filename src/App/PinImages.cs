/*
 * Maps a map tile or zone to the pin image drawn for it, in a plain or highlighted variant. Both
 * methods apply the same rules. ControlState 1, 2 and 3 each pick the PIN_L_, PIN_S_ or PIN_F_
 * family, and any other state gives PIN_U_. Within a family, an active or pending tunnel wins over
 * the bot count, which then picks LG, MD or SM. PinImageForTile reads a ZoneViewModel and
 * PinImageForZone reads a Zone, so a change to one method's rules must be copied to the other.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
	internal static class PinImages
	{
		/// <summary>
		/// The highlighted and plain branches mirror each other and differ only in the _HIGHLIGHT
		/// suffix of each result.
		/// </summary>
		internal static ImageEnum PinImageForTile(ZoneViewModel tile, bool highlighted = false)
		{
			if (highlighted)
			{
				switch (tile.ControlState)
				{
					case 1:
						// Tunnel state is checked before the count, so a tunnel pin shows even on
						// a tile holding millions of bots.
						if (tile.IsTunnelActive || tile.IsTunnelPending)
						{
							return ImageEnum.PIN_L_TUNNEL_HIGHLIGHT;
						}
						// Both thresholds are strict. 1,000,001 bots gives LG, exactly 1,000,000
						// falls to MD, and exactly 100,000 falls to SM, as does zero.
						if (tile.LegionBotCount > 1000000.0)
						{
							return ImageEnum.PIN_L_LG_HIGHLIGHT;
						}
						if (tile.LegionBotCount > 100000.0)
						{
							return ImageEnum.PIN_L_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_L_SM_HIGHLIGHT;
					case 2:
						if (tile.IsTunnelActive || tile.IsTunnelPending)
						{
							return ImageEnum.PIN_S_TUNNEL_HIGHLIGHT;
						}
						if (tile.SwarmBotCount > 1000000.0)
						{
							return ImageEnum.PIN_S_LG_HIGHLIGHT;
						}
						if (tile.SwarmBotCount > 100000.0)
						{
							return ImageEnum.PIN_S_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_S_SM_HIGHLIGHT;
					case 3:
						if (tile.IsTunnelActive || tile.IsTunnelPending)
						{
							return ImageEnum.PIN_F_TUNNEL_HIGHLIGHT;
						}
						if (tile.FacelessBotCount > 1000000.0)
						{
							return ImageEnum.PIN_F_LG_HIGHLIGHT;
						}
						if (tile.FacelessBotCount > 100000.0)
						{
							return ImageEnum.PIN_F_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_F_SM_HIGHLIGHT;
					// Any ControlState other than 1, 2 or 3, including 0 or a negative value, gets
					// the PIN_U_ pin whatever the tunnel flags and counts are.
					default:
						return ImageEnum.PIN_U_HIGHLIGHT;
				}
			}
			// This is reached only when highlighted is false, and it uses the same decision order
			// as the branch above.
			switch (tile.ControlState)
			{
				case 1:
					if (tile.IsTunnelActive || tile.IsTunnelPending)
					{
						return ImageEnum.PIN_L_TUNNEL;
					}
					if (tile.LegionBotCount > 1000000.0)
					{
						return ImageEnum.PIN_L_LG;
					}
					if (tile.LegionBotCount > 100000.0)
					{
						return ImageEnum.PIN_L_MD;
					}
					return ImageEnum.PIN_L_SM;
				case 2:
					if (tile.IsTunnelActive || tile.IsTunnelPending)
					{
						return ImageEnum.PIN_S_TUNNEL;
					}
					if (tile.SwarmBotCount > 1000000.0)
					{
						return ImageEnum.PIN_S_LG;
					}
					if (tile.SwarmBotCount > 100000.0)
					{
						return ImageEnum.PIN_S_MD;
					}
					return ImageEnum.PIN_S_SM;
				case 3:
					if (tile.IsTunnelActive || tile.IsTunnelPending)
					{
						return ImageEnum.PIN_F_TUNNEL;
					}
					if (tile.FacelessBotCount > 1000000.0)
					{
						return ImageEnum.PIN_F_LG;
					}
					if (tile.FacelessBotCount > 100000.0)
					{
						return ImageEnum.PIN_F_MD;
					}
					return ImageEnum.PIN_F_SM;
				default:
					return ImageEnum.PIN_U;
			}
		}

		/// <summary>
		/// Uses the same mapping as PinImageForTile, but reads the Zone model's LegionCount,
		/// SwarmCount and FacelessCount instead of the view model's bot counts.
		/// </summary>
		internal static ImageEnum PinImageForZone(Zone zone, bool highlighted = false)
		{
			if (highlighted)
			{
				switch (zone.ControlState)
				{
					case 1:
						if (zone.IsTunnelActive || zone.IsTunnelPending)
						{
							return ImageEnum.PIN_L_TUNNEL_HIGHLIGHT;
						}
						// For example, a LegionCount of 250,000 is not above 1,000,000 but is
						// above 100,000, so the result is PIN_L_MD_HIGHLIGHT.
						if (zone.LegionCount > 1000000.0)
						{
							return ImageEnum.PIN_L_LG_HIGHLIGHT;
						}
						if (zone.LegionCount > 100000.0)
						{
							return ImageEnum.PIN_L_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_L_SM_HIGHLIGHT;
					case 2:
						if (zone.IsTunnelActive || zone.IsTunnelPending)
						{
							return ImageEnum.PIN_S_TUNNEL_HIGHLIGHT;
						}
						if (zone.SwarmCount > 1000000.0)
						{
							return ImageEnum.PIN_S_LG_HIGHLIGHT;
						}
						if (zone.SwarmCount > 100000.0)
						{
							return ImageEnum.PIN_S_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_S_SM_HIGHLIGHT;
					case 3:
						if (zone.IsTunnelActive || zone.IsTunnelPending)
						{
							return ImageEnum.PIN_F_TUNNEL_HIGHLIGHT;
						}
						if (zone.FacelessCount > 1000000.0)
						{
							return ImageEnum.PIN_F_LG_HIGHLIGHT;
						}
						if (zone.FacelessCount > 100000.0)
						{
							return ImageEnum.PIN_F_MD_HIGHLIGHT;
						}
						return ImageEnum.PIN_F_SM_HIGHLIGHT;
					default:
						return ImageEnum.PIN_U_HIGHLIGHT;
				}
			}
			// This is the unhighlighted path, and the counts are compared as doubles against the
			// same two thresholds.
			switch (zone.ControlState)
			{
				case 1:
					if (zone.IsTunnelActive || zone.IsTunnelPending)
					{
						return ImageEnum.PIN_L_TUNNEL;
					}
					if (zone.LegionCount > 1000000.0)
					{
						return ImageEnum.PIN_L_LG;
					}
					if (zone.LegionCount > 100000.0)
					{
						return ImageEnum.PIN_L_MD;
					}
					return ImageEnum.PIN_L_SM;
				case 2:
					if (zone.IsTunnelActive || zone.IsTunnelPending)
					{
						return ImageEnum.PIN_S_TUNNEL;
					}
					if (zone.SwarmCount > 1000000.0)
					{
						return ImageEnum.PIN_S_LG;
					}
					if (zone.SwarmCount > 100000.0)
					{
						return ImageEnum.PIN_S_MD;
					}
					return ImageEnum.PIN_S_SM;
				case 3:
					if (zone.IsTunnelActive || zone.IsTunnelPending)
					{
						return ImageEnum.PIN_F_TUNNEL;
					}
					if (zone.FacelessCount > 1000000.0)
					{
						return ImageEnum.PIN_F_LG;
					}
					if (zone.FacelessCount > 100000.0)
					{
						return ImageEnum.PIN_F_MD;
					}
					return ImageEnum.PIN_F_SM;
				default:
					return ImageEnum.PIN_U;
			}
		}
	}
}
