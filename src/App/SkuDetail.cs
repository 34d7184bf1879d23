/*
 * Data holder for one Sku entry: its type, title, owner, command results and description. No value
 * is checked on set.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;

namespace App
{
    public class SkuDetail
    {
        /// <summary>
        /// No constructor sets this, so it starts at the enum's zero value. SkuInfo, by contrast,
        /// sets Undefined explicitly.
        /// </summary>
        SkuTypeEnum skuType;
        String title;
        ProgressStage owner;
        /// <summary>
        /// The setter stores the list reference as given, so the caller and this object share one
        /// list. It is null until assigned.
        /// </summary>
        List<global::Zennorio.Client.Models.Svc.CommandResult> commandResults;
        String description;
        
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

        public String Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }

        public ProgressStage Owner
        {
            get
            {
                return this.owner;
            }

            set
            {
                this.owner = value;
            }
        }

        public List<global::Zennorio.Client.Models.Svc.CommandResult> CommandResults
        {
            get
            {
                return this.commandResults;
            }

            set
            {
                this.commandResults = value;
            }
        }

        public String Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }
    }
}
