/*
 * Service reply holding messages typed as Dispatch, so each item comes with its display properties
 * directly.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class DispatchListResponse : ResponseBase
    {
        public List<Dispatch> Messages { get; set; }
    }
}
