/*
 * Account-creation reply that reuses the LoginResponse shape. It can also be built from an
 * IResponseBase seed passed to the base constructor.
 */
namespace Zennorio.Client.Models.Svc
{
    public class CreateAccountResponse : LoginResponse
    {
        public CreateAccountResponse() : base()
        {
        }
        
        public CreateAccountResponse(IResponseBase seed) : base(seed)
        {
            
        }
    }
}
