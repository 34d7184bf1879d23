/*
 * Converts weapon values to and from integer ids. GetEnum keeps an id only when it matches a
 * declared member and otherwise returns None, so callers only receive declared members.
 */
namespace Zennorio.Client.Enums
{	
    using System;

    /// <summary>
    /// Converter for ShooterWeaponEnum
    /// </summary>
    public static class ShooterWeaponConverter
    {
        public static int GetId(ShooterWeaponEnum val)
        {
            return (int)val;
        }
        
        public static ShooterWeaponEnum GetEnum(int val)
        {
            ShooterWeaponEnum retVal = (ShooterWeaponEnum)val;
            
			if(!IsLegalEnum(retVal))
			{
				retVal = ShooterWeaponEnum.None;
			}

            return retVal;
        }

        public static bool IsLegalEnum(ShooterWeaponEnum val)
        {
            return Enum.IsDefined(typeof(ShooterWeaponEnum), val);
        }
    }
}
