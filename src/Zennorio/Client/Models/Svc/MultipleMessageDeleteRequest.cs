/*
 * Request carrying several message ids to delete in one call.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    //message dispatch stuff
    public class MultipleMessageDeleteRequest : RequestBase
    {
        public List<string> MessageIds { get; set; }
    }
}
