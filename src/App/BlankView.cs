/*
 * An empty Xamarin.Forms view with no content or behavior of its own.
 */
using Xamarin.Forms;

namespace App
{
	public class BlankView : View
	{
		public BlankView()
		{
		}
	}
}
