/*
 * Service reply giving the cube-to-Qredit conversion rate as a whole number.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ExchangeRateResponse : ResponseBase
    {
        public int CubeToQreditRate { get; set; }
    }
}
