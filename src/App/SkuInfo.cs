/*
 * Small record that pairs an integer id and a Sku type with a code string and a name string.
 */
using Zennorio.Client.Enums;

using System;

namespace App
{
    public class SkuInfo
    {
        int id;
        SkuTypeEnum skuType;
        String code;
        String name;
        
        public SkuInfo()
        {
            // Sets SkuType to Undefined through the property instead of leaving the enum's zero
            // value. Id stays 0, and Code and Name stay null until set.
            this.SkuType = SkuTypeEnum.Undefined;
        }

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }

        public SkuTypeEnum SkuType
        {
            get
            {
                return this.skuType;
            }

            set
            {
                this.skuType = value;
            }
        }

        public String Code
        {
            get
            {
                return this.code;
            }

            set
            {
                this.code = value;
            }
        }

        public String Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }
    }
}
