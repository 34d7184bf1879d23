/*
 * Response whose only added field is the list of tips.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class TipsResponse : ResponseBase
    {
        public List<Tip> Tips { get; set; }
    }
}
