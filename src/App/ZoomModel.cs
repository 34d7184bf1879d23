/*
 * Holds one integer zoom value, starting at zero, with no range check on set.
 */
namespace App
{
    public class ZoomModel
    {
        int zoom;
        
        public int Zoom
        {
            get
            {
                return this.zoom;
            }

            set
            {
                this.zoom = value;
            }
        }
    }
}
