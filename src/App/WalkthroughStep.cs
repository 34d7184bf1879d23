using Zennorio.Client.Enums;
using System;

namespace App
{
    /// <summary>
    /// A single step of a walkthrough.
    /// </summary>
    internal class WalkthroughStep
    {
        #region Public fields

        /// <summary>
        /// Walkthrough family the step belongs to
        /// </summary>
        public WalkthroughFamilyEnum Family
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed to the tip. The only step created with false is the base-creation done step,
        /// which advances through its own callback.
        /// </summary>
        public bool IsBlocking
        {
            get;
            set;
        }

        /// <summary>
        /// Current step
        /// </summary>
        public WalkthroughEnum Step
        {
            get;
            private set;
        }

        /// <summary>
        /// Point to this image
        /// </summary>
        public ImageEnum Image
        {
            get;
            private set;
        }

        /// <summary>
        /// Message to display on the tip
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// Callback
        /// </summary>
        public Action Callback
        {
            get; private set;
        }

        #endregion

        public WalkthroughStep(
            WalkthroughFamilyEnum familyEnum,
            WalkthroughEnum stepEnum,
            ImageEnum imageEnum,
            string message,
            bool isBlocking,
            Action callback)
        {
            Family = familyEnum;
            Step = stepEnum;
            Image = imageEnum;
            Text = message;
            IsBlocking = isBlocking;
            Callback = callback;
        }
    }
}
