/*
 * Exchange result giving the cubes deducted and Qredits gained, plus the inherited rate.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ExchangeCubesForQreditsResponse : ExchangeRateResponse
    {
        public int CubesDeducted { get; set; }
        public int QreditsGained { get; set; }
    }
}
