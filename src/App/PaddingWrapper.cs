/*
 * Wraps a view in a ContentView that applies padding, given either as a full Thickness or as one
 * value used on all four sides.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;
using Layout = Xamarin.Forms.Layout;

namespace App
{
	internal static class PaddingWrapper
	{
		internal static Layout WrapWithPadding(View view, Thickness padding)
		{
			return new ContentView()
			{
				Content = view,
				Padding = padding
			};
		}

		internal static Layout WrapWithUniformPadding(View view, int padding)
		{
			return PaddingWrapper.WrapWithPadding(view, new Thickness((double) padding));
		}
	}
}
