/*
 * Contract for device facts: storage sizes and uptime as longs, and model, manufacturer, OS and
 * app version as strings.
 */
namespace App
{
    public interface IDeviceInfo
    {
        long TotalStorage();
        long FreeStorage();
        long Uptime();
        void Refresh();
        string Model();
        string Manufacturer();
        string OsVersion();
        string AppVersion();
    }
}
