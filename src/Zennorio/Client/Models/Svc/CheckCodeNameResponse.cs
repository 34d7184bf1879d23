/*
 * Codename check result with availability and format flags; the seeded constructor hands an
 * IResponseBase to ResponseBase's constructor.
 */
namespace Zennorio.Client.Models.Svc
{
    public class CheckCodeNameResponse : ResponseBase
    {
        public CheckCodeNameResponse() { }

        public CheckCodeNameResponse(IResponseBase seed)
            : base(seed)
        {
        }


        public bool IsAvailable { get; set; }
        public bool IsValidFormat { get; set; }
    }
}
