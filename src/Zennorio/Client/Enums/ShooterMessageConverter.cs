/*
 * Converts shooter message values to and from integer ids and picks display text for known
 * messages; GetEnum maps unknown ids to Other.
 */
namespace Zennorio.Client.Enums
{	
    using System;
    using App;

    /// <summary>
    /// Converter for ShooterMessageEnum
    /// </summary>
    public static class ShooterMessageConverter
    {
        public static int GetId(ShooterMessageEnum val)
        {
            return (int)val;
        }
        
        public static ShooterMessageEnum GetEnum(int val)
        {
            // The cast never throws. The IsDefined check after it is what turns undeclared ids
            // into Other, which GetText then routes to the caller's failoverText.
            ShooterMessageEnum retVal = (ShooterMessageEnum)val;
            
			if(!IsLegalEnum(retVal))
			{
				retVal = ShooterMessageEnum.Other;
			}

            return retVal;
        }

        public static bool IsLegalEnum(ShooterMessageEnum val)
        {
            return Enum.IsDefined(typeof(ShooterMessageEnum), val);
        }
        
        /// <summary>
        /// Seven messages get text from SettingsStore properties. Other and every remaining value
        /// return failoverText exactly as passed, so the caller chooses the fallback and gets null
        /// back if it passes null.
        /// </summary>
        public static string GetText(ShooterMessageEnum matchVal, string failoverText)
        {
            switch (matchVal)
            {
                case ShooterMessageEnum.InvitedPlayerAlreadyInGame:
                    return SettingsStore.Instance.Setting78Value3;                    
                    
                case ShooterMessageEnum.InvitedPlayerBannedInactiveBlocked:
                    return SettingsStore.Instance.Setting79Value2;                    

                case ShooterMessageEnum.GameServerAtMaxGames:
                    return SettingsStore.Instance.Setting73Value3;                    
                    
                case ShooterMessageEnum.MustUpgrade:
                    return SettingsStore.Instance.Setting71Value3;                    
                    
                case ShooterMessageEnum.UnexpectedError:
                    return SettingsStore.Instance.Setting74Value3;                    
                    
                case ShooterMessageEnum.OtherInvitePending:
                    return SettingsStore.Instance.Setting75Value3;                    
                    
                case ShooterMessageEnum.OutOfSyncWithServer:
                    return SettingsStore.Instance.Setting72Value3;                    
                    
                default:
                    return failoverText;                    
            }
        }
    }
}
