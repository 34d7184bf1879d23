/*
 * Request that adds a single integer Id to the BaseHeaderRequest fields.
 */
namespace Zennorio.Client.Models.Svc
{
    public class GenericIdViewModelRequest : BaseHeaderRequest
    {
        public int Id { get; set; }
    }
}
