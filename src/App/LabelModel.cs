/*
 * Holds one caption string, null until set, which callers read and replace without any check.
 */
namespace App
{
    public class LabelModel
    {
        string caption;
        
        public string Caption
        {
            get
            {
                return this.caption;
            }

            set
            {
                this.caption = value;
            }
        }
    }
}
