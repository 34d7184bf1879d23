using System;
using System.Threading.Tasks;

namespace App
{
  public class SettingsLoader : IRemoteApi
  {
    public string Endpoint { get; set; }

    public async Task SubmitAsync(string data)
    {
      await Task.Delay(0);
    }

    /// <summary>
    /// Sets Endpoint to the saved culture name, else the device culture name, else "Error".
    /// </summary>
    public async Task MakeSureThisLanguageFlows()
    {
      Endpoint = null;

      try
      {
        if (!AppContext.Services.Profile.IsReady)
        {
          await AppContext.Services.Profile.LoadAsync();
        }

        string strLanguage = AppContext.Services.Profile.Settings.SelectedCulture;

        // Returning here skips the device-culture fallback; an empty saved culture falls through
        // to it instead.
        if (!string.IsNullOrEmpty(strLanguage))
        {
          Endpoint = strLanguage;

          return;
        }
      }
      catch (Exception ex)
      {
        if (System.Diagnostics.Debugger.IsAttached)
          System.Diagnostics.Debugger.Break();

        // Leaving Endpoint empty lets the fallback below run once loading settings has
        // failed.
        Endpoint = null;
      }

      // Endpoint was cleared at the start of this call, so an empty saved culture falls back
      // to the device culture.
      if (string.IsNullOrEmpty(Endpoint))
      {
        try
        {
          var culture = System.Globalization.CultureInfo.CurrentCulture;

          Endpoint = culture.Name;
        }
        catch (Exception ex)
        {
          if (System.Diagnostics.Debugger.IsAttached)
            System.Diagnostics.Debugger.Break();

          Endpoint = "Error";
        }
      }
    }


    public async Task<string> FetchAsync(string key)
    {
      await Task.Delay(0);

      return null;
    }

    public void Apply(ModeHolder modeHolder)
    {
    }

    public async Task UpdateAsync(string strFeature, string LocationJSON)
    {
      await Task.Delay(0);
    }
  }
}
