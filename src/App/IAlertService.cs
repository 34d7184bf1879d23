/*
 * Contract for raising one alert from a plain text message.
 */
namespace App
{
    public interface IAlertService
    {
        void ShowAlert(string message);
    }
}
