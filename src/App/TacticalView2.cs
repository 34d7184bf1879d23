/*
 * Shows the tactical copy text in an editor and keeps it current. Initialize builds the layout and
 * binds a refresh handler once, guarded by isInitialized. On every call it reloads the editor text
 * from GameState.Tactical, restyles the editor, shows the view and registers it with navigation.
 * BindRefresh ties UpdateCopyText to the tactical model's LastRefreshUtc through a PropertyBinder.
 * Closing from any path goes through Dismiss, which hides the view.
 */
using Zennorio.Client.Enums;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace App
{
    internal class TacticalView2 : Grid
    {
        /// <summary>
        /// Created in BuildLayout, so it is non-null only after the first Initialize call;
        /// Initialize writes to it right after the one-time setup.
        /// </summary>
        private PlainEditor copyEditor;

        internal TacticalView2()
        {
        }

        public void Initialize()
        {
            // Repeated calls skip rebuilding the layout and adding a second binding; they only
            // refresh text, styling and visibility.
            if (!this.isInitialized)
            {
                this.isInitialized = true;
                this.tactical = AppContext.GameState.Tactical;
                // BindRefresh uses this.binder, so the binder must be created before that call.
                this.binder = new PropertyBinder(this.tactical);
                this.BuildLayout();
                this.BindRefresh();
            }
            // Reloading the text here means a reopened view shows current text even if no refresh
            // event fired since it was last shown.
            this.copyEditor.Text = this.tactical.TacticalCopyText;
            this.copyEditor.BackgroundColor = Xamarin.Forms.Color.FromRgba(33, 33, 33, 255);
            this.copyEditor.TextColor = Xamarin.Forms.Color.White;
            this.IsVisible = true;
            // Runs on every call and passes Dismiss as the callback, so the view can be closed
            // through Navigation as well as by its own close row.
            AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.Tactical, this, new Action<int>(this.Dismiss));
        }

        private void BuildLayout()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
            // Rows: 0 close row, 1 icon and title, 2 divider, 3 description label, 4 editor. The
            // editor row is the only star row, so it takes the remaining height.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1.0, GridUnitType.Star)
                }
            };
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                }
            };
            ImageLabelRow closeRow = new ImageLabelRow
            {
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.CacheEntry51Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(30737), new Action(this.OnCloseClicked))
            };
            this.Children.Add(closeRow, 0, 0);
            // Nested header grid with a 25 by 25 icon cell in column 0 and the title in the star
            // column 1.
            Grid grid = new Grid();
            grid.Margin = new Thickness(10.0, 0.0);
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25.0, GridUnitType.Absolute)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(25.0, GridUnitType.Absolute)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            CachedImageView icon = ImageFactory.CreateImage(ImageEnum.ICN_TACTICAL, false);
            grid.Children.Add(icon, 0, 0);
            this.Children.Add(grid, 0, 1);
            // Title is the close row's text, a separator string and a config value, with both
            // settings upper-cased.
            Label label2 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry51Text.ToUpper() + StringTable.GetString(30749) + SettingsStore.Instance.ConfigValue392.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            grid.Children.Add(label2, 1, 0);
            Label label3 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText523, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label3.Margin = new Thickness(10.0, 0.0);
            this.Children.Add(label3, 0, 3);
            this.copyEditor = new PlainEditor();
            this.copyEditor.Margin = new Thickness(10.0, 0.0);
            this.Children.Add(this.copyEditor, 0, 4);
            // Added last but placed in row 2; Grid placement follows the row index, not the order
            // children are added.
            CachedImageView divider = new CachedImageView(false);
            divider.Margin = new Thickness(10.0, 0.0);
            divider.ImageKind = ImageEnum.DIVIDER1;
            divider.Aspect = Aspect.AspectFill;
            this.Children.Add(divider, 0, 2);
        }

        private void BindRefresh()
        {
            PropertyBinder propertyBinder = this.binder;
            // Builds the expression tree p => (object)p.LastRefreshUtc by hand so
            // PropertyNames.NameOf can take the property name the binder listens on.
            ParameterExpression expression = Expression.Parameter(typeof(TacticalView), StringTable.GetString(30761));
            Expression body = Expression.Convert(Expression.Property(expression, typeof(TacticalView).GetMethod("get_LastRefreshUtc", new Type[0])), typeof(object));
            ParameterExpression[] parameters = new ParameterExpression[]
            {
                expression
            };

            propertyBinder.BindProperty(PropertyNames.NameOf<TacticalView>(Expression.Lambda<Func<TacticalView, object>>(body, parameters)), new Action(this.UpdateCopyText), true);
        }

        /// <summary>
        /// The close row reports result 0 through the same Dismiss path that navigation calls.
        /// </summary>
        private void OnCloseClicked()
        {
            this.Dismiss(0);
        }

        internal void Dismiss(int value)
        {
            // Passes this view's hash code to OpenPanel.
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            this.IsVisible = false;
        }

        /// <summary>
        /// Runs through the binder whenever the tactical model's LastRefreshUtc changes, once
        /// BindRefresh has run.
        /// </summary>
        private void UpdateCopyText()
        {
            this.copyEditor.Text = this.tactical.TacticalCopyText;
        }

        private PropertyBinder binder;

        private TacticalView tactical;

        private bool isInitialized;
    }
}
