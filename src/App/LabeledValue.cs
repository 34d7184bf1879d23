/*
 * Holds an integer amount paired with a text caption; each property reads or writes its backing
 * field directly, with no validation.
 */
namespace App
{
    /// <summary>
    /// Labeled Value
    /// </summary>
    public class LabeledValue
    {
        /// <summary>
        /// The amount is zero and the caption null until they are assigned.
        /// </summary>
        private int _amount;
        private string _caption;

        public int Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        public string Caption
        {
            get
            {
                return this._caption;
            }
            set
            {
                this._caption = value;
            }
        }

    }
}
