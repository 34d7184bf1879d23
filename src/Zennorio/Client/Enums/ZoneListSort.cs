/*
 * Three zone-list sort keys, implicitly numbered 0 to 2; the default is ABC.
 */
namespace Zennorio.Client.Enums
{
	public enum ZoneListSort
	{
		ABC,
		Dist,
		Faction
	}
}
