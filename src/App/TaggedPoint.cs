/*
 * Stores a row and column position together with a text tag; each property reads or writes its
 * backing field directly, so any integer, including negatives, is accepted.
 */
namespace App
{
    /// <summary>
    /// Tagged Point
    /// </summary>
    public class TaggedPoint
    {
        private int _row;
        private int _column;
        /// <summary>
        /// Null until Tag is assigned; rows and columns start at zero.
        /// </summary>
        private string _tag;
        public int Row
        {
            get
            {
                return this._row;
            }
            set
            {
                this._row = value;
            }
        }

        public int Column
        {
            get
            {
                return this._column;
            }
            set
            {
                this._column = value;
            }
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }

    }
}
