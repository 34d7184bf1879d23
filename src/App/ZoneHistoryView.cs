/*
 * Lists the player's zone history in a full-size list with a message overlay above it, like the
 * favorites view but driven differently. Setup runs on the first appearance only, while the
 * history is rebuilt from the shared zone model on every appearance. The overlay has no binding: a
 * CollectionChanged handler checks the history count after each change and asks the property
 * notifier to run Show when it is empty or Hide otherwise. Tapping a zone opens its progress.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
	internal class ZoneHistoryView : AbsoluteLayout
	{
		private ZoneListViewModel ZoneList;
		private ListView listView;
		private ContentView emptyList;
		/// <summary>
		/// Guards the one-time setup, which also keeps the CollectionChanged handler from being
		/// subscribed more than once.
		/// </summary>
		private bool loaded;

		internal ZoneHistoryView()
		{
		}

		internal void OnAppearing()
		{
			if (!loaded)
			{
				loaded = true;

				AttachModel();
				AttachView();
				AttachEmptyList();
			}

			// This sits outside the guard, so each appearance rebuilds the history, and any
			// changes that result update the overlay through the collection handler.
			ZoneList.RebuildHistory();
		}

		private void AttachModel()
		{
			ZoneList = AppContext.GameState.ZoneList;
			// No BindingContext is set here. The overlay is driven by the history collection's
			// changes, not by a binding.
		}

		private void AttachView()
		{
			var emptyList = LabelFactory.CreateNamedLabel(StringTable.GetString(28745), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			emptyList.HorizontalTextAlignment = TextAlignment.Center;
			emptyList.VerticalTextAlignment = TextAlignment.Center;

			listView = new ListView()
			{
				RowHeight = 79,
				SeparatorVisibility = SeparatorVisibility.None,
				BackgroundColor = Color.Transparent,
				ItemTemplate = new DataTemplate(typeof(ZoneItemCell)),
				ItemsSource = ZoneList.ZoneHistoryCollection
			};
			listView.ItemTapped += ListView_ItemTapped;

			Children.Add(listView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			this.emptyList = new ContentView()
			{
				IsVisible = false,
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				Content = emptyList
			};
			// The overlay is added after the list, so it is drawn over it.
			Children.Add(this.emptyList, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

		private void AttachEmptyList()
		{
			// This follows the history collection, so the overlay shows only while history is empty.
			ZoneList.ZoneHistoryCollection.CollectionChanged += (s, e) => OnCollectionChanged();
		}

		private void OnCollectionChanged()
		{
			// The count is checked on every change. For example, removing the last entry gives 0
			// and fades the overlay in, and adding one to an empty history gives 1 and fades it
			// out.
			if (ZoneList.ZoneHistoryCollection.Count == 0)
				AppContext.Services.PropertyNotifier.Notify(Show, StringTable.GetString(28766));
			else
				AppContext.Services.PropertyNotifier.Notify(Hide, StringTable.GetString(28773));
		}

		internal void Show()
		{
			// Opacity starts at 0 so the fade in goes from 0 to 1; the second delegate sets the
			// final opacity of 1.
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

			// Only a Zone item triggers navigation; any other item type is ignored.
			switch (e.Item)
			{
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
