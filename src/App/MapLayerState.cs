using System;

namespace App
{
    /// <summary>
    /// Display flags and transform values for one map layer. All numbers start at zero and both
    /// flags start false.
    /// </summary>
    public class MapLayerState
    {
        Boolean isVisible;
        Boolean isHighlighted;
        
        double opacity;
        Double scale;
        Double rotation;
        
        public MapLayerState()
        {
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// The finalizer unregisters from the tracker, pairing with the registration in the
        /// constructor; its timing is up to the garbage collector.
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

        public Double Opacity
        {
            get
            {
                return this.opacity;
            }

            set
            {
                this.opacity = value;
            }
        }

        public Double Scale
        {
            get
            {
                return this.scale;
            }

            set
            {
                this.scale = value;
            }
        }

        public Double Rotation
        {
            get
            {
                return this.rotation;
            }

            set
            {
                this.rotation = value;
            }
        }
    }
}
