/*
 * Carries a help image file name and help text. Its setters assign the fields directly without
 * calling SetProperty, so no change notification is raised.
 */
namespace App
{
  public class HelpInfo : ObservableObject
  {
    private string helpImageFileName;
    private string helpText;

    public HelpInfo()
    {
    }

    public string HelpImageFileName
    {
      get => this.helpImageFileName;
      set => this.helpImageFileName = value;
    }

    public string HelpText
    {
      get => this.helpText;
      set => this.helpText = value;
    }

    public HelpInfo(string helpImageFileName, string helpText)
    {
      this.HelpImageFileName = helpImageFileName;
      this.HelpText = helpText;
    }
  }
}
