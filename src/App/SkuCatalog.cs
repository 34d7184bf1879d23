/*
 * Pairs a list of command results with a list of Sku items. Both start null, and the setters keep
 * the caller's list reference rather than a copy, so later changes to that list show through here.
 */
using System.Collections.Generic;

using Zennorio.Client.Models.Svc;

namespace App
{
    public class SkuCatalog
    {
        List<global::Zennorio.Client.Models.Svc.CommandResult> commandResults;
        List<global::Zennorio.Client.Models.Svc.Sku> skus;
        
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

        public List<global::Zennorio.Client.Models.Svc.Sku> Skus
        {
            get
            {
                return this.skus;
            }

            set
            {
                this.skus = value;
            }
        }
    }
}
