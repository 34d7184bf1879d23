/*
 * A single yes-or-no check, CanProceed, that implementers answer on demand.
 */
namespace App
{
    public interface IReadinessGate
    {
        bool CanProceed();
    }
}
