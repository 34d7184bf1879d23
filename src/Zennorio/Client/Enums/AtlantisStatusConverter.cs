/*
 * Converts AtlantisStatusEnum values to and from integer ids, with Unknown as the fallback for ids
 * that match no member.
 */
using System;

namespace Zennorio.Client.Enums
{
    public static class AtlantisStatusConverter
    {
        public static Int32 GetId(AtlantisStatusEnum status)
        {
            return ((Int32)status);
        }

        /// <summary>
        /// The id is cast first and then checked, so an id that matches no declared member comes
        /// back as Unknown rather than as an undefined value.
        /// </summary>
        public static AtlantisStatusEnum GetEnum(Int32 id)
        {
            if (IsLegalEnum(((AtlantisStatusEnum) id)))
            {
                return ((AtlantisStatusEnum)id);
            }
            
            return AtlantisStatusEnum.Unknown;
        }

        public static Boolean IsLegalEnum(AtlantisStatusEnum status)
        {
            return (Enum.IsDefined(typeof(AtlantisStatusEnum), status));
        }
    }
}
