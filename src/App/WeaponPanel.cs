/*
 * Declares the fields of a partial Grid subclass that also implements IDisposable: image views,
 * two absolute layouts, two status panels, labels, split progress bars, six double values and
 * three references typed JoinGameGrid, JoinGamePage and GameDetailsGrid.
 */
using System;
using Xamarin.Forms;

namespace App
{
    public partial class WeaponPanel : Grid, IDisposable
    {
        /// <summary>
        /// A constant of 20, so its value is fixed at compile time and cannot change at run time.
        /// </summary>
        private const int defaultSpacing = 20;
        /// <summary>
        /// Like every reference field in this declaration, this one is null until something assigns
        /// it, so any code that reads it first must handle null.
        /// </summary>
        private ShooterGameHud anchor;
        private PropertyBinder controller;
        private CachedImageView tile1;
        private CachedImageView tile2;
        private CachedImageView leftImage;
        private CachedImageView rightImage;
        private CachedImageView bannerImage;
        private CachedImageView badgeImage;
        private AbsoluteLayout absoluteLayout1;
        private AbsoluteLayout absoluteLayout2;
        private CachedImageView tile7;
        private CachedImageView tile8;
        private CachedImageView tile9;
        private CachedImageView tile10;
        private CachedImageView tile11;
        private CachedImageView tile12;
        private CachedImageView tile13;
        private CachedImageView tile14;
        private CachedImageView tile15;
        private CachedImageView tile16;
        private CachedImageView tile17;
        private CachedImageView tile18;
        private CachedImageView tile19;
        private CachedImageView tile20;
        private CachedImageView tile21;
        private CachedImageView tile22;
        private CachedImageView tile23;
        private CachedImageView tile24;
        private CachedImageView tile25;
        private CachedImageView tile26;
        private CachedImageView tile27;
        private CachedImageView tile28;
        private CachedImageView tile29;
        private CachedImageView tile30;
        private CachedImageView cannonImage;
        private CachedImageView laserImage;
        private UnitStatusPanel overlay1;
        private UnitStatusPanel overlay2;
        private ThemedLabel band1;
        private ThemedLabel band2;
        private ThemedLabel band3;
        private ThemedLabel band4;
        private ThemedLabel band5;
        private ThemedLabel band6;
        private SplitProgressBar gunCannonBar;
        private SplitProgressBar gunLaserBar;
        private SplitProgressBar gunElectBar;
        private SplitProgressBar marker4;
        private SplitProgressBar marker5;
        private SplitProgressBar marker6;
        private SplitProgressBar marker7;
        private SplitProgressBar marker8;
        private ThemedLabel band7;
        private ThemedLabel band8;
        private ThemedLabel band9;
        private ThemedLabel band10;
        private CachedImageView tile33;
        private CachedImageView tile34;
        /// <summary>
        /// This field and the five metric fields after it start at 0.0 by C# default, so reading
        /// them before assignment gives zero rather than an error.
        /// </summary>
        private double leftTitleX;
        private double metric2;
        private double metric3;
        private double metric4;
        private double metric5;
        private double metric6;
        private JoinGameGrid theme;
        private JoinGamePage palette;
        private GameDetailsGrid brush;
        private ThemedLabel band11;
    }
}
