/*
 * Response carrying the absolute URI of the updated profile picture.
 */
namespace Zennorio.Client.Models.Svc
{
    public class UpdateProfilePictureResponse : ResponseBase
    {
        public string ProfilePictureAbsoluteUri { get; set; }
    }
}
