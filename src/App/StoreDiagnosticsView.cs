/*
 * Shows the store's diagnostic messages as a scrollable list of labels under a header with back,
 * refresh and platform-info buttons. The constructor binds changes to the store's
 * StoreDiagnosticsUpdatedUtc to RenderDiagnostics, so each update redraws the list, and then runs
 * a first refresh. A refresh clears the list, draws it empty and asks the catalog service to
 * refresh. The platform-info button replaces the list with platform-specific text until the next
 * render.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
	public class StoreDiagnosticsView:Grid
	{
		//Components
		PropertyBinder binder;
		/// <summary>
		/// Store taken from AppContext.GameState; its StoreDiagnostics list is the data shown, and
		/// every refresh clears it.
		/// </summary>
		MobileStore store;
		ScrollView scrollView;
		ActionButton refreshButton;
		/// <summary>
		/// Guards RenderDiagnostics against re-entry and is reset on both the normal path and the
		/// exception path.
		/// </summary>
		bool isRendering;

		//Constructor
		public StoreDiagnosticsView()
		{
			store=AppContext.GameState.Store;
			binder=new PropertyBinder(store);
			// Redraws whenever the store reports a new diagnostics timestamp.
			binder.BindProperty(PropertyNames.NameOf<MobileStore>(s=>s.StoreDiagnosticsUpdatedUtc),RenderDiagnostics,true);
			base.Padding=10;
			base.BackgroundColor=SkinColorPalette.GetSkinColor(SkinColors.Background3);
			base.ColumnDefinitions=new ColumnDefinitionCollection(){ new ColumnDefinition{ Width=new GridLength(1,GridUnitType.Star)}  };
			base.RowDefinitions=new RowDefinitionCollection{ new RowDefinition{ Height=GridLength.Auto},new RowDefinition{ Height=GridLength.Auto},new RowDefinition{ Height=GridLength.Auto}, new RowDefinition{ Height=GridLength.Auto},new RowDefinition{ Height=new GridLength(1,GridUnitType.Star)}  };
			// The back button and the title share row 0; the title's 40-unit side margin keeps it
			// clear of this 40-wide button.
			this.Children.Add(new ActionButton{ VerticalOptions=LayoutOptions.Start,HorizontalOptions=LayoutOptions.Start, WidthRequest=40, HeightRequest=30, Content=new CachedImageView(false){ ImageKind=ImageEnum.ICN_DOUBLE_ARROW,HorizontalOptions=LayoutOptions.Center, VerticalOptions=LayoutOptions.Center, Margin=5 },
				ClickCommand=new RelayCommand(nameof(GoBack),GoBack,null,null)
			},0,0);
			this.Children.Add(new ThemedLabel(){ Text=SettingsStore.Instance.SettingText664.ToUpper(), NamedFontSize=NamedSize.Large, ForegroundTheme=SkinColors.Primary1, Margin=new Thickness(40,0), VerticalTextAlignment=TextAlignment.Center, HorizontalTextAlignment=TextAlignment.Center },0,0);
			this.Children.Add(new ThemedLabel(){ Text=SettingsStore.Instance.SettingText514, HorizontalTextAlignment=TextAlignment.Center, NamedFontSize=NamedSize.Default },0,1);
			// The refresh and platform-info buttons share row 2, pinned to its start and end.
			this.Children.Add(refreshButton=new ActionButton{ VerticalOptions=LayoutOptions.Start,HorizontalOptions=LayoutOptions.Start, HeightRequest=30, Content=SettingsStore.Instance.CacheEntry25Text, ClickCommand=new RelayCommand(nameof(OnRefreshClicked),OnRefreshClicked,null,null)   },0,2);
			this.Children.Add(new ActionButton{ VerticalOptions=LayoutOptions.Start,HorizontalOptions=LayoutOptions.End, HeightRequest=30, Content=SettingsStore.Instance.SettingText654, ClickCommand=new RelayCommand(nameof(OnPlatformInfoClicked),OnPlatformInfoClicked,null,null)   },0,2);
			this.Children.Add(new CachedImageView(false){ ImageKind=ImageEnum.DIVIDER1, Aspect=Aspect.AspectFill },0,3);
			this.Children.Add(scrollView=new ScrollView(),0,4);
			// Runs last because RenderDiagnostics uses refreshButton and scrollView, which must
			// already be assigned.
			RefreshDiagnostics();
		}

		void GoBack(object parameter)
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}

		void OnRefreshClicked(object parameter)
		{
			this.RefreshDiagnostics();
		}

		void RefreshDiagnostics()
		{
			// Clearing and then rendering shows an empty list until the store publishes new
			// entries.
			store.StoreDiagnostics.Clear();
			this.RenderDiagnostics();
			AppContext.Services.Catalog.Refresh();
		}

		void OnPlatformInfoClicked(object parameter)
		{
			var isAndroid=(Xamarin.Forms.Device.RuntimePlatform==nameof(Xamarin.Forms.Device.Android));
			if(isAndroid)
			{
				scrollView.Content = new ThemedLabel(){Text=SettingsStore.Instance.SettingText644};
				return;
			}
			if(Xamarin.Forms.Device.RuntimePlatform == nameof(Xamarin.Forms.Device.iOS))
			{
				scrollView.Content = new ThemedLabel(){Text=SettingsStore.Instance.SettingText634};
				return;
			}
			// Any other platform falls back to the same text as the subtitle.
			scrollView.Content = new ThemedLabel(){Text=SettingsStore.Instance.SettingText514};
		}

		void RenderDiagnostics()
		{
			try
			{
				var stack=new StackLayout();
				if(isRendering)
					return;
				isRendering=true;
				refreshButton.IsActive=false;
				for(int o=0;o<store.StoreDiagnostics.Count;o++)
				{
					// Only the first 100 entries get labels; with 250 entries, indices 0 to 99 are
					// shown and the rest are dropped.
					if(o>=100)
					{
						//cut off
						break;
					}
					stack.Children.Add(new ThemedLabel(){Text=store.StoreDiagnostics[o] });
				}
				isRendering=false;
				refreshButton.IsActive=true;
				scrollView.Content = stack;
			}catch(Exception)
			{
				isRendering=false;
				refreshButton.IsActive=true;
				if(Debugger.IsAttached)
					Debugger.Break();
			}
		}
	}
}
