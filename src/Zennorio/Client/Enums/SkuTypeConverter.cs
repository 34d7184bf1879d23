/*
 * Converts SKU types to and from integer ids and member names. GetSkuType turns any id that
 * matches no declared member into Undefined. GetSkuTypeName returns the declared member name, or
 * null from Enum.GetName for an undeclared value.
 */
namespace Zennorio.Client.Enums
{	
    using System;

    /// <summary>
    /// Converter for SkuType
    /// </summary>
    public static class SkuTypeConverter
    {
        public static SkuTypeEnum GetSkuType(int skuType)
        {
            SkuTypeEnum retVal = (SkuTypeEnum)skuType;
            
            if (!IsLegalSku(retVal))
            {
                retVal = SkuTypeEnum.Undefined;
            }

            return retVal;
        }

        public static string GetSkuTypeName(SkuTypeEnum val)
        {
            return Enum.GetName(typeof(SkuTypeEnum), val);
        }

        public static bool IsLegalSku(SkuTypeEnum sku)
        {
            return Enum.IsDefined(typeof(SkuTypeEnum), sku);
        }

        public static int GetSkuId(SkuTypeEnum sku)
        {
            return (int)sku;
        }
    }
}
