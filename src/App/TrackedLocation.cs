/*
 * Holder for a position with altitude, heading and a label. Each instance is registered with the
 * shared logger when constructed and released from it when finalized.
 */
using System;

namespace App
{
    public class TrackedLocation
    {
        Double latitude;
        Double longitude;
        Double altitude;
        Double heading;
        
        String label;
        
        /// <summary>
        /// Reads AppContext.Services.Logger, so that service must exist before any instance is
        /// created, or construction throws.
        /// </summary>
        public TrackedLocation()
        {
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Release runs whenever the garbage collector finalizes the object, which can be well
        /// after its last use.
        /// </summary>
        ~TrackedLocation()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// None of the setters check range or units. All four numbers start at zero and Label
        /// starts null.
        /// </summary>
        public Double Latitude
        {
            get
            {
                return this.latitude;
            }

            set
            {
                this.latitude = value;
            }
        }

        public Double Longitude
        {
            get
            {
                return this.longitude;
            }

            set
            {
                this.longitude = value;
            }
        }

        public Double Altitude
        {
            get
            {
                return this.altitude;
            }

            set
            {
                this.altitude = value;
            }
        }

        public Double Heading
        {
            get
            {
                return this.heading;
            }

            set
            {
                this.heading = value;
            }
        }

        public String Label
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
    }
}
