/*
 * Converts health modifier values to and from integer ids. GetEnum casts any int and uses
 * IsLegalEnum to replace a value with no declared member by None, so callers only receive declared
 * members.
 */
namespace Zennorio.Client.Enums
{	
    using System;

    /// <summary>
    /// Converter for ShooterHealthModifierEnum
    /// </summary>
    public static class ShooterHealthModifierConverter
    {
        public static int GetId(ShooterHealthModifierEnum val)
        {
            return (int)val;
        }
        
        public static ShooterHealthModifierEnum GetEnum(int val)
        {
            ShooterHealthModifierEnum retVal = (ShooterHealthModifierEnum)val;
            
			if(!IsLegalEnum(retVal))
			{
				retVal = ShooterHealthModifierEnum.None;
			}

            return retVal;
        }

        public static bool IsLegalEnum(ShooterHealthModifierEnum val)
        {
            return Enum.IsDefined(typeof(ShooterHealthModifierEnum), val);
        }
    }
}
