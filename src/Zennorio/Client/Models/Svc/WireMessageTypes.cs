/*
 * Six implicitly numbered kinds, from None 0 through Account 5.
 */
namespace Zennorio.Client.Models.Svc
{
    public enum WireMessageTypes
    {
        None, 
        Friend, 
        Faction, 
        Zone,
		Game,
        Account
    }
}
