/*
 * Holds settable Formations, an untyped Payload and an OnCompleted Action, with calls to select a
 * formation by id, begin, cancel and apply a LaunchResponse.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Models.Svc;

namespace App
{
    public interface ILaunchController
    {
        void ApplyLaunchResult(LaunchResponse response);
        List<Formation> Formations { get; set; }
        void SelectFormation(int formationId);
        object Payload { get; set; }
        void Begin();
        Action OnCompleted { get; set; }
        void Cancel();
    }
}
