// Stand-in for FFImageLoading (Xamarin.FFImageLoading.Forms): images load through Xamarin.Forms'
// own Image here. Only the members the app calls.
namespace FFImageLoading.Forms
{
    /// <summary>Gives the cache key of an image.</summary>
    public interface ICacheKeyFactory
    {
        string GetKey(Xamarin.Forms.ImageSource imageSource, object bindingContext);
    }
}
