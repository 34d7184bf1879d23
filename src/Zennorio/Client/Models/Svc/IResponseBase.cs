/*
 * Common response contract: a status list, an authorization flag, a Success getter, HUD and zone
 * payloads, and an update that takes a seed IResponseBase.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public interface IResponseBase
    {
        bool CheckForSuccessfullResponse();

        bool AuthorizationFailed { get; set; }

        List<CommandResult> ResponseStatuses { get; set; }

        bool Success { get; }

        HudResponse HUD { get; set; }

        Zone CurrentZone { get; set; }

        void UpdateResponseBaseFromSeed(IResponseBase seed);
    }
}
