/*
 * A checkbox control built on ActionButton whose checked state is a two-way bindable bool, shown
 * by fading a checkmark image in or out. A tap toggles that state and then runs whatever command
 * the caller assigned. The file also declares an empty view type and a plain holder for three
 * strings.
 */
using System;
using FFImageLoading.Forms;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public class SpacerView : View
    {
    }
    public class LabelTexts
    {
        private string title;
        private string subtitle;
        private string footer;
        public string Title { get { return this.title; } set { this.title = value; } }
        public string Subtitle { get { return this.subtitle; } set { this.subtitle = value; } }
        public string Footer { get { return this.footer; } set { this.footer = value; } }
    }
    internal class CheckBox : ActionButton
    {
        private CachedImageView checkmark;
        private RelayCommand clickCommand;

        public CachedImageView Checkmark { get => checkmark; private set => checkmark = value; }

        internal CheckBox()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
            // The checkmark is input-transparent so taps pass through to the button, and it starts
            // at opacity 0 to match the unchecked default.
            Checkmark = new CachedImageView(false)
            {
                InputTransparent = true,
                Opacity = 0,
                Margin = new Thickness(5),
                ImageKind = ImageEnum.ICN_CHECKMARK_SM
            };

            Content = Checkmark;
            // This assigns through base so that the toggle command goes to ActionButton's own
            // property rather than into the overriding setter below.
            base.ClickCommand = new RelayCommand(StringTable.GetString(22630), new Action(this.Toggle), null, null);
        }

        /// <summary>
        /// A command the caller assigns is kept in its own field and is run by Toggle after the
        /// state flips.
        /// </summary>
        public override RelayCommand ClickCommand
        {
            get { return this.clickCommand; }
            set { this.clickCommand = value; }
        }

        /// <summary>
        /// The default binding mode is two-way, so a bound source is updated when Toggle changes
        /// the value.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
          propertyName: "IsActive",
          returnType: typeof(bool),
          declaringType: typeof(CheckBox),
          defaultValue: false,
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: OnIsCheckedChanged);
        private static void OnIsCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var wasChecked = Convert.ToBoolean(oldValue);
                var isChecked = Convert.ToBoolean(newValue);
                // When the value is unchanged or the target isn't a CheckBox, nothing happens. A
                // conversion failure only breaks into an attached debugger.
                if (wasChecked == isChecked) return;

                var checkBox = bindable as CheckBox;
                if (checkBox == null) return;

                if (isChecked)
                {
                    (checkBox.Checkmark as View).Opacity = 1;
                }
                else
                {
                    (checkBox.Checkmark as View).Opacity = 0;
                }
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
            }
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private void Toggle()
        {
            // The state flips before the caller's command runs, so that command sees the new
            // IsChecked value.
            this.IsChecked = !this.IsChecked;

            try
            {
                if (clickCommand != null) clickCommand.Execute(null);
            }
            catch (Exception ex)
            {
                // The error is traced and then rethrown to the code that triggered the tap.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "imagegridinviteplayerlayoutgrid Tap_Tapped Error: " + ex.Message);
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }
    }
}
