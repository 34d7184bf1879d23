/*
 * Pairs an on/off flag with a float weight as public fields, without any checks.
 */
namespace App
{
    public class WeightedToggle
    {
        public bool IsActive;

        public float Weight;
    }
}
