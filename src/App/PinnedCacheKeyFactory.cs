/*
 * Supplies FFImageLoading cache keys. Every image gets the key passed to the constructor, or a new
 * random GUID on each call when that key is null.
 */
using System;
using System.Diagnostics;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace App
{
	internal class PinnedCacheKeyFactory : ICacheKeyFactory
	{
		private string key;

		public PinnedCacheKeyFactory(string key)
		{
			this.key = key;
		}

		public string GetKey(ImageSource imageSource, object bindingContext)
		{
			try
			{
				return key ?? Guid.NewGuid().ToString();
			}
			catch (Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
				return Guid.NewGuid().ToString();
			}
		}
	}
}
