/*
 * Shows one leaderboard entry as a Xamarin.Forms list cell: a grid framed by four thin colored
 * bars, holding the rank, an avatar badge, a callsign and a bot count. The constructor builds the
 * layout once. OnBindingContextChanged then recolors the frame, fills the labels and badge, and
 * stores the player id each time the cell is bound to a new Leaderboard item. A tap plays a short
 * scale animation and, without waiting for it, asks the navigation service to select the tab for
 * the bound player's id. Dispose removes the tap recognizer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
	/// <summary>
	/// Advanced Custom Cell for rendering Leaderboard list
	/// </summary>
	/// <seealso cref="Xamarin.Forms.ViewCell" />
	class LeaderboardCell : ViewCell, IDisposable
	{
		Grid grid;
		StatusBadge avatar;
		Label lbl_position;
		Label lbl_callsign;
		Label lbl_botsCaptured;
		/// <summary>
		/// The four bars that make up the frame; they are recolored together on every binding.
		/// </summary>
		List<BoxView> boxViews;
		int playerId;

		/// <summary>
		/// Whether the click animation is currently running.
		/// </summary>
		protected bool IsAnimating;

		/// <summary>
		/// Gets or sets the player identifier.
		/// </summary>
		/// <value>
		/// The player identifier.
		/// </value>
		internal int PlayerId
		{
			get { return this.playerId; }
			set { this.playerId = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LeaderboardCell"/> class.
		/// </summary>
		public LeaderboardCell ()
		{
			try
			{

				// Rows 0 and 2 and columns 0 and 5 are one unit wide and hold only the frame.
				// Content sits in row 1 across columns 1 to 4: rank (25), avatar (35), callsign
				// (star, taking the remaining width) and bot count (auto).
				this.grid = new Grid
				{
					Padding = new Thickness(0, 5),
					ColumnSpacing = 10,
					RowSpacing = 2,
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
						new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength(35, GridUnitType.Absolute) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
					}
				};

				this.boxViews = new List<BoxView>();
				for (int i = 0; i < 4; i++)
				{
					var boxView = new BoxView();
					this.boxViews.Add(boxView);
				}

				// Children.Add(view, left, right, top, bottom) treats right and bottom as
				// exclusive, so (0, 1, 0, 3) spans column 0 over all three rows, giving the left
				// edge. The next three calls add the top, right and bottom edges.
				grid.Children.Add(boxViews[0], 0, 1, 0, 3);

				grid.Children.Add(boxViews[1], 0, 6, 0, 1);

				grid.Children.Add(boxViews[2], 5, 6, 0, 3);

				grid.Children.Add(boxViews[3], 0, 6, 2, 3);

				this.lbl_position = new ThemedLabel
				{
					NamedFontSize = NamedSize.Medium,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};

				grid.Children.Add(lbl_position, 1, 1);

				this.avatar = new StatusBadge(35);

				grid.Children.Add(avatar, 2, 1);

				this.lbl_callsign = new ThemedLabel
				{
					NamedFontSize = NamedSize.Medium,
					ForegroundTheme = SkinColors.Primary1,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.TailTruncation
				};

				grid.Children.Add(lbl_callsign, 3, 1);

				this.lbl_botsCaptured = new ThemedLabel
				{
					NamedFontSize = NamedSize.Medium,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};

				grid.Children.Add(lbl_botsCaptured, 4, 1);

				this.View = grid;

				// The recognizer sits on the grid, so a tap anywhere in the cell, frame included,
				// triggers the click handler.
				this.grid.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new RelayCommand(StringTable.GetString(20923), this.player_sprite_Clicked, null, null)
				});

			}
			catch (Exception ex)
			{
				// If the layout fails, the cell still gets a plain label as its view, so the list
				// can show something for this row.
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "CELL TEMPLATE CREATION ERROR: " + ex.Message);
				this.View = new ContentView
				{
					Content = new Label
					{
						Text = " cannot display item"
					}
				};
			}
		}

		/// <summary>
		/// When overridden by derived classes, should cause the binding context to be pushed down from parents to children.
		/// </summary>
		protected override void OnBindingContextChanged()
		{

			base.OnBindingContextChanged();
			Leaderboard leaderboard = this.BindingContext as Leaderboard;

			// A null or non-Leaderboard context returns early and leaves whatever the cell showed
			// before.
			if (leaderboard == null)
			{
				return;
			}

			// Later checks override earlier ones. If several flags are set, Swarm wins over Legion
			// and Legion wins over Faceless; with none set, the frame stays Primary1.
			SkinColors backgroundColor = SkinColors.Primary1;

			if (leaderboard.IsFaceless)
				backgroundColor = SkinColors.Faceless1;

			if (leaderboard.IsLegion)
				backgroundColor = SkinColors.Legion1;

			if (leaderboard.IsSwarm)
				backgroundColor = SkinColors.Swarm1;

			foreach (var boxView in this.boxViews)
			{
				boxView.Color = SkinColorPalette.GetSkinColor(backgroundColor);
			}

			this.PlayerId = leaderboard.PlayerId;

			this.lbl_position.Text = leaderboard.RankNumber.ToString();
			this.lbl_callsign.Text = leaderboard.Codename;
			this.lbl_botsCaptured.Text = leaderboard.PlayerBotCountFormatted;
			this.avatar.ImageSource = leaderboard.ImageUrl;
			this.avatar.IsGoldStarVisible = leaderboard.ThisWeekIsGoldStatus;
			this.avatar.IsGold = leaderboard.LastWeekIsGoldStatus;
			this.avatar.IsAtlantisVisible = leaderboard.AtlantisIsGoldStatus;
			this.avatar.IsCaptionVisible = leaderboard.IsNew;
		}

		/// <summary>
		/// Handles a tap on the cell: animates it and displays the player info page.
		/// </summary>
		private void player_sprite_Clicked()
		{

			try
			{
				AppContext.Services.Animations.ResetPose();

				// The animation task is started but not awaited, so tab selection below runs while
				// the cell is still scaling.
				SafeTaskRunner.RunSafely(new Func<Task>(this.DoAnimatedClickAsync));

				Leaderboard leaderboard = this.BindingContext as Leaderboard;

				// With no Leaderboard bound, the animation still plays but no navigation happens.
				if (leaderboard == null)
					return;

				AppContext.Services.Navigation.SelectTab(leaderboard.PlayerId);
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "cell clicked: " + ex.Message);
				if (System.Diagnostics.Debugger.IsAttached)
					System.Diagnostics.Debugger.Break();
			}
		}

		/// <summary>
		/// Does the animated click.
		/// </summary>
		/// <returns></returns>
		protected virtual async Task DoAnimatedClickAsync()
		{
			// A tap during the running 200 ms animation is ignored rather than restarting it. The
			// flag is cleared in finally, so a failed animation cannot block later taps.
			if (this.IsAnimating)
				return;
			try
			{
				this.IsAnimating = true;
				// The grid jumps to 90% size at once, then eases back to 100% over 200 ms.
				this.grid.ScaleX = 0.9;
				this.grid.ScaleY = 0.9;
				await this.grid.ScaleTo(1.0, 200, Easing.CubicInOut);
			}
			catch (Exception)
			{
				if (System.Diagnostics.Debugger.IsAttached)
					System.Diagnostics.Debugger.Break();
			}
			finally
			{
				this.IsAnimating = false;
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Clearing the recognizers removes the tap command, so a disposed cell no longer
			// responds to taps.
			this.grid.GestureRecognizers.Clear();
		}
	}
}
