/*
 * IWalkthroughHost exposes an IWalkthroughService, which checks whether a walkthrough family may
 * start, records finished steps, and can skip, finish or reset.
 */
using Zennorio.Client.Enums;

namespace App
{
    public interface IWalkthroughHost
    {
        IWalkthroughService Walkthrough { get; }
    }

    public interface IWalkthroughService
    {
        bool CanStart(WalkthroughFamilyEnum walkthroughFamily, bool forceColdStart = false);
        void Reset();
        bool IsComplete();
        bool HasPending();
        void MarkStepDone(WalkthroughEnum step);
        void Skip();
        void Finish();
    }
}
