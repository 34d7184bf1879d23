/*
 * Cube-to-Qredit exchange request that also states the rate the client expects.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ExchangeCubesForQreditsRequest : RequestBase
    {
        public int NumberOfCubesToExchange { get; set; }

        public int ExpectedCubeToQreditRate { get; set; }
    }
}
