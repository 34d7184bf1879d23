// Stand-in for FFImageLoading (Xamarin.FFImageLoading, .Forms, .Transformations): FFImageLoading.Forms,
// FFImageLoading.Forms.Platform, FFImageLoading.Transformations, FFImageLoading.Work. Images load
// through Xamarin.Forms' own Image here: CachedImage is an Image with the caching, placeholder and
// transformation settings the app sets, and nothing is decoded or drawn. Only the members the app calls.
using System;
using System.Collections.Generic;

namespace FFImageLoading.Forms
{
    /// <summary>Gives the cache key of an image.</summary>
    public interface ICacheKeyFactory
    {
        string GetKey(Xamarin.Forms.ImageSource imageSource, object bindingContext);
    }

    /// <summary>An image view with caching settings; it shows its Source as Xamarin.Forms' Image does.</summary>
    public class CachedImage : Xamarin.Forms.Image
    {
        public TimeSpan? CacheDuration { get; set; }

        public ICacheKeyFactory CacheKeyFactory { get; set; }

        public bool DownsampleToViewSize { get; set; }

        /// <summary>Shown while the Source loads.</summary>
        public Xamarin.Forms.ImageSource LoadingPlaceholder { get; set; }

        public int RetryCount { get; set; }

        /// <summary>Milliseconds between retries.</summary>
        public int RetryDelay { get; set; }

        public List<Work.ITransformation> Transformations { get; set; }

        /// <summary>Cancels the load of the Source, if one is under way.</summary>
        public void Cancel() => Source?.Cancel();
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// The 5x5 colour matrix (rows and columns R, G, B, A, offset) that tints an image with the
        /// colour: each channel is scaled by the colour's, alpha by the given alpha, else the colour's.
        /// </summary>
        public static float[][] ColorToMatrix(Xamarin.Forms.Color color, float? alpha)
        {
            return new[]
            {
                new[] { (float)color.R, 0f, 0f, 0f, 0f },
                new[] { 0f, (float)color.G, 0f, 0f, 0f },
                new[] { 0f, 0f, (float)color.B, 0f, 0f },
                new[] { 0f, 0f, 0f, alpha ?? (float)color.A, 0f },
                new[] { 0f, 0f, 0f, 0f, 1f },
            };
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>Images load through Xamarin.Forms' Image here: there is nothing to set up.</summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>Recolours an image with a 5x5 colour matrix.</summary>
    public class ColorSpaceTransformation : Work.ITransformation
    {
        public ColorSpaceTransformation(float[][] rgbawMatrix)
        {
            RGBAWMatrix = rgbawMatrix;
        }

        public float[][] RGBAWMatrix { get; }
    }
}

namespace FFImageLoading.Work
{
    /// <summary>A change applied to an image after it loads.</summary>
    public interface ITransformation
    {
    }
}
