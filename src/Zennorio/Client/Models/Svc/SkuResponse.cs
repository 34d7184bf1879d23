/*
 * Response carrying the list of SKUs from the service.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class SkuResponse : ResponseBase
    {
        public List<Sku> Skus { get; set; }
    }
}
