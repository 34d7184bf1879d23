/*
 * Holds a label, a numeric value and an integer count as plain mutable properties with no checks.
 */
namespace App
{
    class MeasurementRecord
    {
        string label;
        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

        double value;
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // this.value names the field, while the bare value is the setter's argument, so
                // the prefix keeps the two apart.
                this.value = value;
            }
        }

        int count;
        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }
    }
}
