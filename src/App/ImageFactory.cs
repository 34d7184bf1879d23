/*
 * Creates image views and image sources from ImageEnum values or URIs, and reads embedded image
 * resources into byte arrays. Paths come from ImagePaths. The embedded loader turns that path into
 * a manifest resource name and returns null when the resource is absent or reading fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal static class ImageFactory
	{
		internal static CachedImageView CreateImage(ImageEnum imageKind, bool placeholder = false)
		{
			CachedImageView image = new CachedImageView(placeholder)
			{
				ImageKind = imageKind
			};
			return image;
		}

		internal static ImageSource ToImageSource(ImageEnum imageKind)
		{
			string file = ImagePaths.GetImagePath(imageKind);
			return ImageSource.FromFile(file);
		}

		internal static CachedImageView CreateNamedImage(string imageUri, bool cacheEnabled = true)
		{
			// Passes true to the same constructor parameter that CreateImage exposes as
			// placeholder.
			CachedImageView image = new CachedImageView(true);
			image.CacheEnabled = cacheEnabled;
			image.ImageUri = imageUri;
			return image;
		}

		/// <summary>
		/// Gets an image from Embedded resources as a stream of bytes from the passed Enum.  Useful for overlaying 
		/// Images on each other to produce new ones.
		/// </summary>
		/// 
		/// <param name="imageKind">enum representing image path</param>
		/// <returns>byte[]</returns>
		internal static byte[] LoadEmbeddedImage(ImageEnum imageKind)
		{
			byte[] result;
			try
			{
				string key = ImagePaths.GetImagePath(imageKind);
				// Resources are read from an assembly loaded by name, not from the executing one,
				// and the key is the image path with a prefix added; both the name and the prefix
				// come from StringTable.
				Assembly assembly = Assembly.Load(new AssemblyName(StringTable.GetString(23087)));
				ICollection<string> collection = (ICollection<string>) Enumerable.ToList<string>((IEnumerable<string>) assembly.GetManifestResourceNames());
				key = StringTable.GetString(23045) + key;
				// A missing resource returns null instead of throwing; with a debugger attached it
				// breaks first.
				if (!collection.Contains(key))
				{
					if (Debugger.IsAttached)
						Debugger.Break();
					return (byte[]) null;
				}
				byte[] buffer;
				using (Stream stream = assembly.GetManifestResourceStream(key))
				{
					long length = stream.Length;
					// The buffer is sized to the full stream length and filled by a single Read
					// call.
					buffer = new byte[length];
					stream.Read(buffer, 0, (int) length);
				}
				result = buffer;
			}
			catch (Exception ex)
			{
				// Any failure, including the assembly load, is traced as ignorable and yields
				// null, so callers must check the result for null.
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(23103) + ex.Message);
				if (Debugger.IsAttached)
					Debugger.Break();
				result = (byte[]) null;
			}
			return result;
		}
	}
}
