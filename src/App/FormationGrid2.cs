/*
 * Lays out one FormationButton per formation of the new launch in a four-column grid with
 * equal-height rows, and moves the launch's selection among those buttons. BuildLayout must run
 * first, because it creates the tiles list that SelectNext, SelectPrevious and RefreshTiles walk.
 * It also selects the first formation if none is selected, and binds ForcedToLaunch so that a
 * change lights the tile of the forced formation's family.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace App
{
	public class FormationGrid2 : Grid
	{
		private List<FormationButton> tiles;

		private LaunchState launchState;

		private PropertyBinder binder;

		public FormationGrid2()
		{
			// The grid keeps this one launch state for its lifetime, and the binder observes the
			// same object.
			launchState = AppContext.GameState.NewLaunch;
			binder = new PropertyBinder(launchState);
		}

		public void BuildLayout()
		{
			Children.Clear();
			RowDefinitions.Clear();
			ColumnDefinitions.Clear();
			// Rounds up so a partial last group still gets a row: 6 formations give ceil(6 / 4) =
			// 2 rows and 8 cells.
			int rowCount = (int)Math.Ceiling((double)launchState.FormationModels.Count / 4.0);
			FormationButton[] cells = new FormationButton[rowCount * 4];
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition
				{
					Height = new GridLength(1.0 / (double)rowCount, GridUnitType.Star)
				}
			};
			for (int i = 1; i < rowCount; i++)
			{
				RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(1.0 / (double)rowCount, GridUnitType.Star)
				});
			}
			ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection();
			columnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0 / 4.0, GridUnitType.Star)
			});
			columnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0 / 4.0, GridUnitType.Star)
			});
			columnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0 / 4.0, GridUnitType.Star)
			});
			columnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0 / 4.0, GridUnitType.Star)
			});
			ColumnDefinitions = columnDefinitions;
			RowSpacing = 0.0;
			ColumnSpacing = 0.0;
			// Filling starts at the bottom row and climbs, so the first four formations sit along
			// the bottom row.
			int row = rowCount - 1;
			int column = 0;
			foreach (FormationViewModel formation in launchState.FormationModels)
			{
				FormationButton tile = new FormationButton(formation);
				Children.Add(tile, column, row);
				cells[4 * row + column] = tile;
				column++;
				if (column <= 3)
				{
					continue;
				}
				column = 0;
				row--;
			}
			// Collecting by cell index gives top-to-bottom, left-to-right screen order, not model
			// order: with 6 formations the tiles are models 4, 5, 0, 1, 2, 3.
			tiles = new List<FormationButton>();
			for (int i = 0; i < cells.Length; i++)
			{
				if (cells[i] != null)
				{
					tiles.Add(cells[i]);
				}
			}
			// Selects the first formation only when formations exist and none is selected, so
			// stepping has a starting tile.
			if ((launchState.FormationModels?.Count ?? 0) > 0 && launchState.FormationModels.Where(m => m.IsSelected).Count() == 0)
			{
				launchState.SelectFormationModel(launchState.FormationModels[0]);
			}
			binder.BindProperty(PropertyNames.NameOf<LaunchState>(s => s.ForcedToLaunch), OnForcedToLaunchPropertyChanged, true);
		}

        private void LightSelectedFormation()
        {
            FormationButton tile = null;
            if (launchState.ForcedToLaunch == null)
            {
                return;
            }
            // Nothing is lit when the selected formation already is the forced one.
            if (launchState.SelectedToLaunch.CurrentFormationId == launchState.ForcedToLaunch.CurrentFormationId)
            {
                return;
            }

            // Matches by Family rather than by id, and takes the first matching tile in screen
            // order.
            tile = tiles.Where(MatchFormationFamily).FirstOrDefault();

            if (tile != null)
            {
                tile.Activate();
                return;
            }
        }

        internal void SelectNext()
        {
			// Steps in screen order from the first selected tile and wraps from the last tile to
			// the first. Nothing changes if no tile is selected.
			for (int i = 0; i < tiles.Count; i++)
			{
				FormationButton tile = tiles[i];
				if (!tile.Formation.IsSelected)
				{
					continue;
				}
				if (i + 1 == tiles.Count)
				{
					launchState.SelectFormationModel(tiles[0].Formation);
					return;
				}
				launchState.SelectFormationModel(tiles[i + 1].Formation);
				return;
			}
		}

		internal void SelectPrevious()
		{
			// Mirrors SelectNext, wrapping from the first tile to the last.
			for (int i = 0; i < tiles.Count; i++)
			{
				FormationButton tile = tiles[i];
				if (!tile.Formation.IsSelected)
				{
					continue;
				}
				if (i == 0)
				{
					launchState.SelectFormationModel(tiles[tiles.Count - 1].Formation);
					return;
				}
				launchState.SelectFormationModel(tiles[i - 1].Formation);
				return;
			}
		}

		internal void RefreshTiles()
		{
            foreach (FormationButton tile in tiles)
            {
                tile.CancelAnimation();
            }
        }

		private void OnForcedToLaunchPropertyChanged()
		{
			LightSelectedFormation();
		}

		private bool MatchFormationFamily(FormationButton tile)
		{
            return tile.Formation.Family == launchState.ForcedToLaunch.Family;
        }
	}
}
