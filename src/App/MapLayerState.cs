/*
 * Plain holder for a location fix with two display flags. Building an instance reads
 * AppContext.Services.Logger, so that service must be set first or the constructor throws. Each
 * object is registered with the logger when created and released from it when finalized.
 */
using System;

namespace App
{
    /// <summary>
    /// Flags and the latitude, longitude and accuracy of one location fix. All numbers start at
    /// zero and both flags start false.
    /// </summary>
    public class MapLayerState
    {
        Boolean isVisible;
        Boolean isHighlighted;
        
        double latitude;
        Double longitude;
        Double accuracyMeters;
        
        /// <summary>
        /// Registers the new instance with the logger through Track. The finalizer below pairs this
        /// with Release.
        /// </summary>
        public MapLayerState()
        {
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object, not at a fixed time, so Release
        /// can come well after the object was last used.
        /// </summary>
        ~MapLayerState()
        {
            AppContext.Services.Logger.Release(this);
        }

        public Boolean IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                this.isVisible = value;
            }
        }

        public Boolean IsHighlighted
        {
            get
            {
                return this.isHighlighted;
            }

            set
            {
                this.isHighlighted = value;
            }
        }

        /// <summary>
        /// None of the setters check range or units, so NaN or an out-of-range coordinate is stored
        /// as given.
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

        public Double AccuracyMeters
        {
            get
            {
                return this.accuracyMeters;
            }

            set
            {
                this.accuracyMeters = value;
            }
        }
    }
}
