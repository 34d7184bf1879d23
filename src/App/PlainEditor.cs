using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Defines visual representation of a multi line text editor.
    /// </summary>
    public class PlainEditor : Editor
	{
		public PlainEditor()
		{
		}
	}
}
