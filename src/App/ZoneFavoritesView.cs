/*
 * Lists the player's favorite zones in a full-size list and stacks a message overlay on top of it.
 * On the first appearance it takes the shared zone model, builds the list and the overlay, and
 * asks the model to refresh favorites. The overlay's visibility is bound to the model's
 * SyncingFavoriteZones flag. Tapping a zone opens that zone's progress. Show and Hide fade the
 * overlay in or out over 1000 ms.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
	internal class ZoneFavoritesView : AbsoluteLayout
	{
		private ZoneListViewModel ZoneList;
		private PropertyBinder emptyListHelper;
		private ListView listView;
		private ContentView emptyList;
		/// <summary>
		/// Set on the first OnAppearing so setup runs once; later appearances return at once and do
		/// not refresh again.
		/// </summary>
		private bool loaded;

		internal ZoneFavoritesView()
		{
		}

		internal void OnAppearing()
		{
			if (loaded)
				return;
			loaded = true;

			// AttachModel must run first, because AttachView reads ZoneList for the items source.
			AttachModel();
			AttachView();
			AttachEmptyList();
			ZoneList.RefreshFavorites();
		}

		private void AttachModel()
		{
			ZoneList = AppContext.GameState.ZoneList;
			// The model becomes the binding context so the overlay's IsVisible binding, which is
			// set by property name, resolves against it.
			BindingContext = ZoneList;
			emptyListHelper = new PropertyBinder(ZoneList);
		}

		private void AttachView()
		{
			var emptyList = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting09Text2.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			emptyList.HorizontalTextAlignment = TextAlignment.Center;
			emptyList.VerticalTextAlignment = TextAlignment.Center;

			listView = new ListView()
			{
				RowHeight = 79,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(typeof(ZoneItemCell)),
				BackgroundColor = Color.Transparent,
				ItemsSource = ZoneList.ZoneFavoritesCollection
			};
			listView.ItemTapped += ListView_ItemTapped;

			this.emptyList = new ContentView
			{
				IsVisible = false,
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				Content = emptyList
			};

			// Both children get the proportional rectangle (0,0,1,1), so each fills the layout;
			// the overlay is added second and draws over the list while visible.
			Children.Add(listView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			this.emptyList.SetBinding(IsVisibleProperty, nameof(ZoneList.SyncingFavoriteZones));
			Children.Add(this.emptyList, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

		private void AttachEmptyList()
		{
		}

		internal void Show()
		{
			// Opacity is set to 0 before making it visible, so the fade runs from 0 to 1 with no
			// flash; the second delegate sets the end value of 1.
			emptyList.Opacity = 0f;
			emptyList.IsVisible = true;
			SafeTaskRunner.RunSafelyWithCallback(async () =>
			{
				bool result = await emptyList.FadeTo(1, 1000, Easing.CubicInOut);
				return;
			}, () =>
			{
				emptyList.Opacity = 1;
			});
		}

		internal void Hide()
		{
			SafeTaskRunner.RunSafelyWithCallback(async () =>
			{
				bool result = await emptyList.FadeTo(0, 1000, Easing.CubicInOut);
				return;
			}, () =>
			{
				emptyList.Opacity = 0;
			});
			emptyList.IsVisible = false;
		}

		private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			((ListView) sender).SelectedItem = null;

			switch (e.Item)
			{
				// Only Zone items act; any other item type matches no case and nothing happens.
				case Zone zone:
					{
						if (zone != null)
						{
							AppContext.Services.Navigation.ShowProgress(zone.ZoneId, true);
						}

						break;
					}
			}
		}
	}
}
