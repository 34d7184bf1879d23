/*
 * Runs a device verification round trip and reflects its progress in bindable status text, colour
 * and an enabled flag. VerifyAsync disables the action, fetches a number, turns it into a token
 * through the session service and submits that token. On a pass the action stays disabled with a
 * success colour. On a rejection or a caught exception the alert colour is shown and retry is
 * re-enabled, unless a returned status code marks the device unsafe or its network traffic
 * modified. The outcome flags are plain fields that raise no change notifications.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
  public class VerificationViewModel : ObservableObject
  {
    private bool isVerifyEnabled;
    private string status1;
    private string status2;
    private SkinColors statusTextColor;
    private bool verificationPassed;
    private bool unsafeDevice;
    private bool appCorrupted;
    private bool networkTrafficModified;

    /// <summary>
    /// Starts enabled in the neutral colour, with both status strings null.
    /// </summary>
    public VerificationViewModel()
    {
      this.IsVerifyEnabled = true;
      this.statusTextColor = SkinColors.Primary1;
    }

    public bool IsVerifyEnabled
    {
      get => this.isVerifyEnabled;
      set => this.SetProperty<bool>(ref this.isVerifyEnabled, value, "IsVerifyEnabled");
    }

    public string Status1
    {
      get => this.status1;
      set => this.SetProperty<string>(ref this.status1, value, "Status1");
    }

    public string Status2
    {
      get => this.status2;
      set => this.SetProperty<string>(ref this.status2, value, nameof (Status2));
    }

    public SkinColors StatusTextColor
    {
      get => this.statusTextColor;
      set => this.SetProperty<SkinColors>(ref this.statusTextColor, value, nameof (StatusTextColor));
    }

    public bool VerificationPassed
    {
      get => this.verificationPassed;
      set => this.verificationPassed = value;
    }

    public bool UnsafeDevice
    {
      get => this.unsafeDevice;
      set => this.unsafeDevice = value;
    }

    public bool AppCorrupted
    {
      get => this.appCorrupted;
      set => this.appCorrupted = value;
    }

    public bool NetworkTrafficModified
    {
      get => this.networkTrafficModified;
      set => this.networkTrafficModified = value;
    }

    public async Task VerifyAsync()
    {
      VerificationViewModel viewModel = this;
      // Reset first so a failed run never leaves an earlier pass standing. UnsafeDevice and
      // NetworkTrafficModified are not reset, so once set they persist across later runs.
      viewModel.VerificationPassed = false;
      viewModel.IsVerifyEnabled = false;
      viewModel.StatusTextColor = SkinColors.Primary1;
      viewModel.Status1 = SettingsStore.Instance.SettingText454;
      // Called outside the try, so an exception here reaches the caller; only token creation and
      // submission are caught below.
      NumberResponse numberResponse = await AppContext.Api.ZoneClient.GetNumberAsync();
      if (numberResponse.Success)
      {
        try
        {
          viewModel.Status1 = SettingsStore.Instance.SettingText444;
          // The number is passed as its default string form.
          string token = await AppContext.Services.Session.CreateTokenAsync(numberResponse.Number.ToString(), true);
          ResponseBase responseBase = await AppContext.Api.ZoneClient.SubmitAsync(token);
          viewModel.VerificationPassed = responseBase.Success;
          if (viewModel.VerificationPassed)
          {
            viewModel.StatusTextColor = SkinColors.Success;
            // Stays disabled after a pass, so verification can't be started again from this model.
            viewModel.IsVerifyEnabled = false;
            viewModel.Status1 = SettingsStore.Instance.SettingText484;
            viewModel.Status2 = string.Empty;
          }
          else
          {
            viewModel.StatusTextColor = SkinColors.Alert1;
            viewModel.IsVerifyEnabled = true;
            viewModel.Status1 = SettingsStore.Instance.SettingText474;
            // A null or empty status list falls through to a generic message in Status2.
            if ((responseBase.ResponseStatuses?.Count ?? 0) > 0)
            {
              string messages = string.Empty;
              foreach (CommandResult status in responseBase.ResponseStatuses)
              {
                // Each message is followed by a space, so "A" and "B" become "A B ".
                messages = messages + status.Message + " ";
                // Root, clone, certificate and APK-signature codes all block retry and set
                // UnsafeDevice. SSL hash or pinning codes block retry and set
                // NetworkTrafficModified. Other codes leave retry enabled, and no later status
                // re-enables it once blocked.
                if (status.CodeType == ResultCodes.VerificationDeviceIsRooted)
                {
                  viewModel.IsVerifyEnabled = false;
                  viewModel.UnsafeDevice = true;
                }
                else if (status.CodeType == ResultCodes.VerificationAppIsCloned)
                {
                  viewModel.IsVerifyEnabled = false;
                  viewModel.UnsafeDevice = true;
                }
                else if (status.CodeType == ResultCodes.VerificationInvalidCertificate)
                {
                  viewModel.IsVerifyEnabled = false;
                  viewModel.UnsafeDevice = true;
                }
                else if (status.CodeType == ResultCodes.VerificationInvalidApkSignature)
                {
                  viewModel.IsVerifyEnabled = false;
                  viewModel.UnsafeDevice = true;
                }
                else if (status.CodeType == ResultCodes.VerificationSSLHashFailed || status.CodeType == ResultCodes.VerificationSSLPinningFailed)
                {
                  viewModel.IsVerifyEnabled = false;
                  viewModel.NetworkTrafficModified = true;
                }
              }
              viewModel.Status2 = messages;
            }
            else
              viewModel.Status2 = SettingsStore.Instance.SettingValue23;
          }
        }
        catch (Exception ex)
        {
          viewModel.StatusTextColor = SkinColors.Alert1;
          viewModel.IsVerifyEnabled = true;
          viewModel.Status1 = SettingsStore.Instance.SettingText464;
          // Shows the exception's type name followed by its message.
          viewModel.Status2 = ex.GetType().Name + ": " + ex.Message;
        }
      }
      else
      {
        viewModel.StatusTextColor = SkinColors.Alert1;
        viewModel.IsVerifyEnabled = true;
        // A failed number request re-enables retry and clears any earlier detail text.
        viewModel.Status1 = SettingsStore.Instance.SettingText74;
        viewModel.Status2 = string.Empty;
      }
    }
  }
}
