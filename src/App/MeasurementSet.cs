/*
 * Holds a ratio, an on/off flag and a weight as public fields.
 */
namespace App
{
    public class MeasurementSet
    {
        public double Ratio;
        public bool IsEnabled;
        public float Weight;
    }
}
