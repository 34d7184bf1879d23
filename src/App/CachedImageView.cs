/*
 * Extends FFImageLoading's CachedImage so an image can be chosen either by an ImageEnum kind or by
 * a URI string. A kind is resolved to a skin file name and tinted from per-image or global skin
 * settings. It is then loaded from skin bytes, falling back to a packaged file path. A URI becomes
 * a UriImageSource, given a timestamp query when caching is off. The view can also run a
 * pulse-and-wobble animation loop controlled by the IsAnimating flag, which StopAnimation and
 * Dispose clear.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
	public partial class CachedImageView : FFImageLoading.Forms.CachedImage, IDisposable
	{
		private ImageEnum _img;
		private string _imgSourceStr;
		private bool _cachingEnabled = true;

		/// <summary>
		/// Passing true records the flag in SkipDownsample and turns on DownsampleToViewSize; false
		/// leaves the base class defaults.
		/// </summary>
		public CachedImageView(bool colorTransform = false)
		{
			SkipDownsample = colorTransform;
			if (colorTransform)
			{
				DownsampleToViewSize = true;
			}
		}

		/// <summary>
		/// Sets the image shown while loading: None removes it, and any other kind builds it
		/// through ImageFactory.
		/// </summary>
		public ImageEnum PlaceholderKind
		{
			get
			{
				return _img;
			}
			set
			{
				_img = value;
				switch (value)
				{
					case ImageEnum.None:
						LoadingPlaceholder = null;
						break;

					default:
						LoadingPlaceholder = ImageFactory.ToImageSource(_img);
						break;
				}
			}
		}

		/// <summary>
		/// Registered under the name "Img", not "ImageKind". Because the default is None, assigning
		/// None to a fresh view changes nothing and fires no callback.
		/// </summary>
		public static readonly BindableProperty ImageKindProperty = BindableProperty.Create(
								propertyName: "Img",
								returnType: typeof(ImageEnum),
								declaringType: typeof(CachedImageView),
								defaultValue: ImageEnum.None,
								defaultBindingMode: BindingMode.OneWay,
								propertyChanged: OnImageKindChanged);

		public ImageEnum ImageKind
		{
			get { return (ImageEnum)GetValue(ImageKindProperty); }
			set { SetValue(ImageKindProperty, value); }
		}

		private static void OnImageKindChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// A new kind loads its image into Source; the load is not awaited, so a file image
			// arrives after the setter returns, while None clears Source at once.
			_ = ((CachedImageView)bindable).LoadImageSourceAsync((ImageEnum)newValue);
		}

		/// <summary>
		/// A per-image "ColorTint" value wins. Otherwise the skin's global tint applies only when
		/// IsImageUnset returns false for the "NoTint" key. On an exception the error is traced and
		/// Source keeps its previous value.
		/// </summary>
		public async Task LoadImageSourceAsync(ImageEnum img)
		{
			switch (img)
			{
				case ImageEnum.None:
					Source = null;
					break;

				default:
					try
					{
						string fileName = ImageFileNames.GetFileName(img);
						string colorTint = AppContext.Services.Skins.GetImage(fileName, "ColorTint");

						if (!string.IsNullOrEmpty(colorTint))
						{
							SetTransformations(colorTint);
						}
						else if (!AppContext.Services.Skins.IsImageUnset(fileName, "NoTint"))
						{
							string globalTint = AppContext.Services.Skins.SkinDefinition?.GlobalColorTint;
							if (!string.IsNullOrEmpty(globalTint))
							{
								SetTransformations(globalTint);
							}
						}

						var buff = await AppContext.Services.Skins.GetImageBytesAsync(fileName);
						if (buff != null && buff.Length != 0)
						{
							// The factory builds a new MemoryStream over the same buffer on each
							// call, so the source can be opened more than once.
							Source = ImageSource.FromStream(() => new MemoryStream(buff));
						}
						else
						{
							Source = ImageSource.FromFile(ImagePaths.GetImagePath(img));
						}
					}
					catch (Exception ex)
					{
						TraceWriter.WriteTrace(ProgramTraceType.ImageSource, "Image source error: " + ex.Message);
					}
					break;
			}
		}

		/// <summary>
		/// Any existing transformations are replaced by one color-space transformation. Nothing
		/// changes on an empty string, so a tint from an earlier load stays after a later load that
		/// has no tint.
		/// </summary>
		private void SetTransformations(string colorTransformHexStr)
		{
			try
			{
				if (!string.IsNullOrEmpty(colorTransformHexStr))
				{
					if (this.Transformations == null)
					{
						this.Transformations = new List<FFImageLoading.Work.ITransformation>();
					}

					if (this.Transformations.Count > 0)
					{
						this.Transformations.Clear();
					}

					var _imgTransformation = HexToColorMatrix(colorTransformHexStr);
					Transformations.Add(new FFImageLoading.Transformations.ColorSpaceTransformation(_imgTransformation));
				}
			}
			catch (Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		public static float[][] HexToColorMatrix(string knockoutcolorHexStr)
		{
			var color = Color.FromHex(knockoutcolorHexStr);

			return FFImageLoading.Forms.ColorExtensions.ColorToMatrix(color, null);
		}

		/// <summary>
		/// Returns the same ImagePaths path that LoadImageSourceAsync falls back to when the skin
		/// has no bytes.
		/// </summary>
		public static string GetImageFileName(ImageEnum img)
		{
			var r = ImagePaths.GetImagePath(img);
			return r;
		}

		public string ImageUri
		{
			get {
				return _imgSourceStr; 
			}
			// The raw string is stored before any timestamp is added, so the getter and the
			// bindable property never show the cache-busting parameter.
			set
			{
				_imgSourceStr = value;
				SetValue(ImageUriProperty, value);

				try
				{
					var val = value;

					if (!this.CacheEnabled && !string.IsNullOrEmpty(val))
					{
						string separator = (value.IndexOf("?") <= -1) ? "?" : "&";

						val = val + separator + CachedImageViewTexts.QOPARAM_IMGLASTWRITE + DateTime.UtcNow.ToString(CachedImageViewTexts.DATE_ZERO_TIME_OFFSET_FORMAT, CultureInfo.InvariantCulture);
					}

					// An invalid or relative URI leaves Source untouched. Resetting ImageKind
					// first stops a pending kind-based load from being tied to this view's state.
					if (IsValidUri(val))
					{
						ImageKind = ImageEnum.None;

						Source = new UriImageSource
						{					
							CachingEnabled =  (_cachingEnabled),
							CacheValidity = new TimeSpan(hours: 1, minutes: 0, seconds: 0),
							Uri = new Uri(val)
						};
					}
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.ImageSource, $"{CachedImageViewTexts.CS_ERR_IMG}{ex.Message}");
				}
			}
		}

		/// <summary>
		/// Uri.TryCreate reports failure by returning false, so null or malformed input simply
		/// yields false.
		/// </summary>
		public bool IsValidUri(string uriStr)
		{
			var res = false;

			try
			{
				if (Uri.TryCreate(uriStr, UriKind.Absolute, out Uri outUri))
				{
					res = true;
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, $"{CachedImageViewTexts.CS_ERR_IMG}{ex.Message}");

				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}

			return res;
		}

		/// <summary>
		/// Registered as "ImgSource" with no change callback. Setting it by binding only stores the
		/// string; only the ImageUri setter builds a Source.
		/// </summary>
		public static readonly BindableProperty ImageUriProperty = BindableProperty.Create(
								propertyName: "ImgSource",
								returnType: typeof(string),
								declaringType: typeof(CachedImageView),
								defaultValue: null,
								defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Read only when ImageUri is set, so changing it later does not affect the current source.
		/// </summary>
		public bool CacheEnabled
		{
			get
			{
				return _cachingEnabled;
			}
			set
			{
				_cachingEnabled = value;
			}
		}

		private bool _colorTransform;
		public bool SkipDownsample
		{
			get
			{
				return _colorTransform;
			}
			private set
			{
				_colorTransform = value;
			}
		}

		/// <summary>
		/// The resource name is "App.Resources.Images." plus the ImagePaths resource path, looked
		/// up in the App.Resources assembly. It returns null when the name is absent or reading
		/// fails.
		/// </summary>
		public static byte[] LoadResourceBytes(ResourceImageEnum p)
		{
			byte[] body = null;

			try
			{
				var _path = ImagePaths.GetResourcePath(p);

				var assembly = Assembly.Load(new AssemblyName("App.Resources"));
				var resourceNames = assembly.GetManifestResourceNames().ToList();
				_path = "App.Resources.Images." + _path;
				if (resourceNames.Contains(_path) != true)
				{
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}

					body = null;
				}
				else
				{
					using (Stream stream = assembly.GetManifestResourceStream(_path))
					{
						var length = stream.Length;
						body = new byte[length];
						// A single Read call over the stream's full length, cast to int.
						stream.Read(body, 0, (int)length);
					}
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, $"{CachedImageViewTexts.CS_ERR_IMG}{ex.Message}");

				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				body = null;
			}

			return body;
		}

		private bool _isAnimate;
		/// <summary>
		/// Serves both as a guard against starting a second loop and as the stop signal the loop
		/// checks between steps.
		/// </summary>
		protected bool IsAnimating
		{
			get
			{
				return _isAnimate;
			}
			private set
			{
				_isAnimate = value;
			}
		}

		/// <summary>
		/// Starts the pulse animation by handing RunPulseSafely to PropertyNotifier.Notify; it does
		/// not reload the image source.
		/// </summary>
		public void ReloadImage()
		{
			AppContext.Services.PropertyNotifier.Notify(RunPulseSafely, "CachedImageView.ReloadImage");
		}

		private void RunPulseSafely()
		{
			SafeTaskRunner.RunSafely(RunPulseAnimationAsync);
		}

		private double _rotateStart;
		/// <summary>
		/// The resting angle that the wobble rotates around and returns to.
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return _rotateStart;
			}
			set
			{
				_rotateStart = value;
			}
		}

		/// <summary>
		/// Each cycle scales to 1.25 and back, then rotates −3° and +3° around RotationAngle and
		/// back, at 250 ms per step. Once the flag clears, the remaining steps run in 0 ms, so the
		/// view snaps to scale 1 at RotationAngle. For example, a stop during the first ScaleTo
		/// gives ScaleTo(1, 0), then RotateTo(RotationAngle, 0), and the loop exits.
		/// </summary>
		public async Task RunPulseAnimationAsync()
		{
			if (AppContext.Services.Profile.Settings.DisableAnimations || AppContext.Services.Session.IsTrial)
			{
				return;
			}

			if (IsAnimating == true)
			{
				return;
			}

			IsAnimating = true;

			try
			{
				uint millis30pc;

				while (IsAnimating == true)
				{
					millis30pc = 250;

					await this.ScaleTo(1.25, millis30pc);

					if (IsAnimating == false)
					{
						millis30pc = 0;
					}

					await this.ScaleTo(1, millis30pc);

					if (IsAnimating)
					{
						await this.RotateTo(RotationAngle - 3.0, millis30pc);
						if (IsAnimating)
						{
							await this.RotateTo(RotationAngle + 3.0, millis30pc);
						}
						else
						{
							millis30pc = 0;
						}
					}
					else
					{
						millis30pc = 0;
					}

					await this.RotateTo(RotationAngle, millis30pc);
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, $"{CachedImageViewTexts.CS_ERR_IMG}{ex.Message}");

				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				IsAnimating = false;
			}
		}

		/// <summary>
		/// The step in progress finishes before the loop sees the flag.
		/// </summary>
		public void StopAnimation()
		{
			IsAnimating = false;
		}

		public void Dispose()
		{
			IsAnimating = false;
			// Cancel on the base CachedImage stops any image load still in progress.
			Cancel();
		}
	}

	public class ByteArrayStreamProvider
	{
		private byte[] _theBytes;
		public ByteArrayStreamProvider(byte[] theBytes)
		{
			_theBytes = theBytes;
		}

		/// <summary>
		/// Returns an already completed task with a fresh MemoryStream over the same array on every
		/// call; the token is not consulted.
		/// </summary>
		public Task<Stream> OpenStreamAsync(CancellationToken _cancellationToken)
		{
			var taskCompletionSource = new TaskCompletionSource<Stream>();
			taskCompletionSource.TrySetResult(new MemoryStream(_theBytes));
			return taskCompletionSource.Task;
		}
	}
}
