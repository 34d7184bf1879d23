/*
 * Maps GPS quality levels to and from integer ids, to SettingsStore display text, and to the
 * distance and age limits that define each level. GetQualityForMeters and GetQualityForSeconds
 * grade a measurement by checking it against the limits from GetMaxMetersForQuality and
 * GetMaxSecondsForQuality, tightest first. Changing a limit in one of those tables therefore moves
 * the grading with it.
 */
namespace Zennorio.Client.Enums
{	
    using System;
    using App;

    /// <summary>
    /// Converter for ShooterGpsQualityEnum
    /// </summary>
    public static class ShooterGpsQualityConverter
    {
        public static int GetId(ShooterGpsQualityEnum value)
        {
            return (int)value;
        }
        
        /// <summary>
        /// Unknown ids fall back to Unknown, which GetText and both limit methods then handle
        /// through their default branches.
        /// </summary>
        public static ShooterGpsQualityEnum GetEnum(int id)
        {
            ShooterGpsQualityEnum retVal = (ShooterGpsQualityEnum)id;
            
			if(!IsLegalEnum(retVal))
			{
				retVal = ShooterGpsQualityEnum.Unknown;
			}

            return retVal;
        }

        public static bool IsLegalEnum(ShooterGpsQualityEnum value)
        {
            return Enum.IsDefined(typeof(ShooterGpsQualityEnum), value);
        }

        /// <summary>
        /// Bad has its own text, while Unknown and any undeclared value share the default text.
        /// </summary>
        public static string GetText(ShooterGpsQualityEnum value)
        {
            switch (value)
            {
                case ShooterGpsQualityEnum.Excellent:
                    return SettingsStore.Instance.Setting53Value3;

                case ShooterGpsQualityEnum.Good:
                    return SettingsStore.Instance.Setting51Text2;

                case ShooterGpsQualityEnum.Ok:
                    return SettingsStore.Instance.CacheEntry03Text;

                case ShooterGpsQualityEnum.Bad:
                    return SettingsStore.Instance.Setting52Value3;

                default:
                    return SettingsStore.Instance.SettingValue62;
            }
        }
        
        /// <summary>
        /// Exclusive upper bound in meters for each level: 60, 200 and 500. Bad, Unknown and
        /// anything else get 10000 from the default, a value the grading below never compares
        /// against.
        /// </summary>
        public static int GetMaxMetersForQuality(ShooterGpsQualityEnum value)
        {
            switch (value)
            {
                case ShooterGpsQualityEnum.Excellent:
                    return 60;

                case ShooterGpsQualityEnum.Good:
                    return 200;

                case ShooterGpsQualityEnum.Ok:
                    return 500;

                default:
                    return 10000;
            }
        }
        
        /// <summary>
        /// Checks run from the tightest limit upward with strict less-than, so 59 gives Excellent,
        /// 60 gives Good, 499 gives Ok, and 500 or more gives Bad. Negative values also count as
        /// Excellent. Reordering the checks would let a looser level capture readings that belong
        /// to a tighter one.
        /// </summary>
        public static ShooterGpsQualityEnum GetQualityForMeters(int meters)
        {
            if (meters < GetMaxMetersForQuality(ShooterGpsQualityEnum.Excellent))
            {
                return ShooterGpsQualityEnum.Excellent;
            }
            else if (meters < GetMaxMetersForQuality(ShooterGpsQualityEnum.Good))
            {
                return ShooterGpsQualityEnum.Good;
            }
            else if (meters < GetMaxMetersForQuality(ShooterGpsQualityEnum.Ok))
            {
                return ShooterGpsQualityEnum.Ok;
            }
            else 
            {
                return ShooterGpsQualityEnum.Bad;
            }
        }
        
        /// <summary>
        /// The same scheme in seconds: limits of 20, 40 and 60, with 600 for Bad and everything
        /// else.
        /// </summary>
        public static int GetMaxSecondsForQuality(ShooterGpsQualityEnum value)
        {
            switch (value)
            {
                case ShooterGpsQualityEnum.Excellent:
                    return 20;

                case ShooterGpsQualityEnum.Good:
                    return 40;

                case ShooterGpsQualityEnum.Ok:
                    return 60;

                default:
                    return 600;
            }
        }
        
        /// <summary>
        /// Graded like distance: 19 seconds is Excellent, 20 is Good, 40 is Ok, and 60 or more is
        /// Bad.
        /// </summary>
        public static ShooterGpsQualityEnum GetQualityForSeconds(int seconds)
        {
            if (seconds < GetMaxSecondsForQuality(ShooterGpsQualityEnum.Excellent))
            {
                return ShooterGpsQualityEnum.Excellent;
            }
            else if (seconds < GetMaxSecondsForQuality(ShooterGpsQualityEnum.Good))
            {
                return ShooterGpsQualityEnum.Good;
            }
            else if (seconds < GetMaxSecondsForQuality(ShooterGpsQualityEnum.Ok))
            {
                return ShooterGpsQualityEnum.Ok;
            }
            else 
            {
                return ShooterGpsQualityEnum.Bad;
            }
        }
    }
}
