/*
 * Stores one integer index, starting at zero; the setter accepts any value, negatives included.
 */
namespace App
{
    public class SelectionModel
    {
        int selectedIndex;
        
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                this.selectedIndex = value;
            }
        }
    }
}
