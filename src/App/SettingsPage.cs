/*
 * Builds and runs a settings screen as an absolute layout. A scrolling column holds language,
 * audio, map-pin, unit, GPS, map and animation controls, account links, a tappable version row,
 * and hidden diagnostics and font-test panels, with a fixed header and back button drawn over its
 * top. Initialize creates every view once and copies values from the shared profile settings
 * object. The switch and slider handlers write user changes back into that same object and call
 * Profile.ClearFormations after each change, while the isInitializing flag keeps them from writing
 * when switches are set in code. Slider moves are batched through ScheduleSave, and tapping the
 * four version numbers in the right order reveals a hidden button that opens a separate tool
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// The logger service tracks each instance from construction until finalization. Dispose only
    /// clears the debug button's click handlers and disposes the two tap toggles; every other view
    /// built in Initialize is left to the layout that holds it.
    /// </summary>
    internal class SettingsPage : global::Xamarin.Forms.AbsoluteLayout, global::System.IDisposable
    {
        /// <summary>
        /// Builds the whole view tree synchronously through Initialize and only then registers the
        /// finished instance with the logger's tracker. Every field that a handler reads is
        /// assigned inside Initialize, so no handler can run against an unbuilt page.
        /// </summary>
        internal SettingsPage()
        {
            this.Initialize();
            global::App.AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Balances the Track call made in the constructor by releasing this instance from the
        /// logger's tracker when the garbage collector finalizes it.
        /// </summary>
        ~SettingsPage()
        {
            global::App.AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Lazily builds the list of version-part taps still expected, numbered 1 to 4 for the four
        /// version labels. The list is picked by the last digit of the build number and is cached
        /// in gestureSequence until OnGesture nulls it. Each list holds eight entries.
        /// </summary>
        private global::System.Collections.Generic.List<int> RemainingGestures
        {
            get
            {
                // A null sequence means no attempt is in progress, either on first use or after
                // OnGesture reset it on a wrong tap or a completed run.
                if (this.gestureSequence == null)
                {
                    int num = 0;
                    // A build string that does not parse as an integer falls back to 0 and so
                    // selects the default list.
                    if (int.TryParse(global::App.App2.VersionBuild, out num))
                    {
                        // Keeps only the last decimal digit, so a build of 1234 gives 4 and
                        // selects the list 3,1,4,2,1,3,1,3. A negative build such as -7 gives -7
                        // under C# remainder rules, matches no case and takes the default list.
                        num %= 10;
                    }
                    else
                    {
                        num = 0;
                    }
                    // Each case assigns a fresh list, so removals made by OnGesture never alter
                    // the list a later rebuild returns.
                    switch (num)
                    {
                        case 1:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                1,
                                3,
                                2,
                                4,
                                1,
                                4,
                                2,
                                3
                            };
                            break;
                        case 2:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                4,
                                1,
                                4,
                                2,
                                4,
                                3,
                                4,
                                4
                            };
                            break;
                        case 3:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                3,
                                2,
                                2,
                                2,
                                4,
                                1,
                                3,
                                1
                            };
                            break;
                        case 4:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                3,
                                1,
                                4,
                                2,
                                1,
                                3,
                                1,
                                3
                            };
                            break;
                        case 5:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                2,
                                2,
                                2,
                                3,
                                4,
                                1,
                                2,
                                1
                            };
                            break;
                        case 6:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                1,
                                1,
                                2,
                                2,
                                1,
                                3,
                                3,
                                1
                            };
                            break;
                        case 7:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                3,
                                4,
                                4,
                                2,
                                4,
                                3,
                                4,
                                1
                            };
                            break;
                        case 8:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                3,
                                1,
                                2,
                                4,
                                1,
                                1,
                                4,
                                3
                            };
                            break;
                        case 9:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                4,
                                4,
                                2,
                                2,
                                4,
                                1,
                                4,
                                2
                            };
                            break;
                        // Reached for digit 0, for unparsable builds and for negative remainders.
                        default:
                            this.gestureSequence = new global::System.Collections.Generic.List<int>
                            {
                                1,
                                4,
                                2,
                                1,
                                3,
                                1,
                                3,
                                4
                            };
                            break;
                    }
                }
                // Returns the live cached list, not a copy; OnGesture shortens it in place with
                // RemoveAt.
                return this.gestureSequence;
            }
        }

        /// <summary>
        /// Handles one tap on a version part. The tap is checked against the head of
        /// RemainingGestures; a match removes that head, and a miss throws away all progress. For
        /// the list 3,1,4,2,1,3,1,3, tapping parts 3 then 1 leaves six entries, and tapping 2 next
        /// resets the attempt.
        /// </summary>
        private void OnGesture(int gesture)
        {
            // Counts taps on the fourth part over the page's lifetime. Nothing resets the count,
            // whether the sequence matches or not.
            if (gesture == 4)
            {
                this.gestureCount++;
            }
            // Once part 4 has been tapped more than 20 times, every later gesture of any number
            // calls Animations.Stop.
            if (this.gestureCount > 20)
            {
                global::App.AppContext.Services.Animations.Stop();
            }
            // Writes a trace of each gesture only while a debugger is attached.
            if (global::System.Diagnostics.Debugger.IsAttached)
            {
                global::App.TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.Gesture, gesture.ToString());
            }
            // After a completed run the cached list is empty. Nulling it makes the next getter
            // call rebuild a full list, so the index read that follows always finds an element.
            if (this.RemainingGestures.Count == 0)
            {
                this.gestureSequence = null;
            }
            // The RemainingGestures getter is read several times here, but it returns the same
            // cached list each time until gestureSequence is nulled.
            if (this.RemainingGestures[0] == gesture)
            {
                this.RemainingGestures.RemoveAt(0);
                if (this.RemainingGestures.Count == 0)
                {
                    // Shown once all eight expected taps have matched in order. Nothing in this
                    // class hides the button again.
                    this.debugButton.IsVisible = true;
                }
            }
            else
            {
                // A wrong tap is not compared against the rebuilt list. The next tap is checked
                // against the first entry of a fresh sequence, so the user must start again from
                // the beginning.
                this.gestureSequence = null;
            }
        }

        /// <summary>
        /// Creates every view and adds children to the scroll column in on-screen order, top to
        /// bottom. Switch states are set before their handlers are attached, and sliders get their
        /// Value before ValueChanged is subscribed. Because of this, building the page writes back
        /// to settings only where it does so explicitly: the culture sync and the pin-width reset.
        /// </summary>
        private void Initialize()
        {
            // The page's own background uses the Background1 skin color; the scroll view added
            // later paints Background3 over almost all of it.
            global::Xamarin.Forms.Color color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background1);
            this.BackgroundColor = color;
            // Stays true until the last statement of this method, so any toggle handler that fires
            // while the page is being built returns early or skips its writes.
            this.isInitializing = true;
            // Projects each settings provider into a picker item: Description becomes the shown
            // text and Title becomes the stored value. ShowLanguagePicker reuses this one list,
            // and the current culture is looked up in it by Value.
            this.cultureOptions = global::App.SettingsStore.Providers.Select(delegate (global::App.IConfigSnapshot option)
            {
                return new global::App.LinkItem
                {
                    Display = option.Description,
                    Value = option.Title
                };
            }).ToList<global::App.LinkItem>();
            // This is the profile's own settings object, not a copy made here. Every handler below
            // changes the profile's settings directly through this reference.
            this.settings = global::App.AppContext.Services.Profile.Settings;
            global::App.SettingsStore strings = global::App.SettingsStore.Instance;

            // Every settings switch is built through this local helper with the same fixed 100 by
            // 50 size, so all switches line up in the grid's fixed 100-wide second column.
            Switch CreateSettingSwitch()
            {
                return new Switch
                {
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 50.0,
                    WidthRequest = 100.0
                };
            }

            // Row labels are vertically centered so their text lines up with the switch sharing
            // the same grid row.
            global::App.ThemedLabel CreateRowLabel(string text)
            {
                global::App.ThemedLabel rowLabel = global::App.LabelFactory.CreateNamedLabel(text, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                rowLabel.VerticalTextAlignment = TextAlignment.Center;
                return rowLabel;
            }

            // The vertical stack that becomes the scroll view's content; the padding leaves 10
            // units of space above the title.
            StackLayout stackLayout = new StackLayout();
            stackLayout.Padding = new global::Xamarin.Forms.Thickness(0.0, 10.0, 0.0, 0.0);
            stackLayout.Orientation = StackOrientation.Vertical;
            StackLayout stackLayout2 = stackLayout;
            global::App.ThemedLabel titleLabel = global::App.LabelFactory.CreateNamedLabel(strings.CacheEntry35Text, NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            stackLayout2.Children.Add(titleLabel);
            // The TLS level chooses which action buttons appear. At level 1 only testers get a
            // button, and it runs RunAction with id 2. At any other level everyone gets a button
            // that runs RunAction with id 1, plus a second button whose command divides by a
            // parsed digit.
            if (global::App.ApiClientBase.TlsLevel == 1)
            {
                if (global::App.AppContext.GameState.Hud.IsTester)
                {
                    IList<View> children = stackLayout2.Children;
                    global::App.ActionButton testerButton = new global::App.ActionButton();
                    // Setting35Text3 is used as a format string, with a configuration value
                    // filling its placeholder.
                    testerButton.Content = string.Format(strings.Setting35Text3, strings.ConfigValue422);
                    testerButton.Margin = new global::Xamarin.Forms.Thickness(0.0, 10.0);
                    testerButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24744), new global::System.Action(this.OnTesterActionClicked), null, null);
                    children.Add(testerButton);
                }
            }
            else
            {
                IList<View> children2 = stackLayout2.Children;
                global::App.ActionButton actionButton = new global::App.ActionButton();
                actionButton.Content = string.Format(strings.Setting35Text3, strings.ConfigValue412);
                actionButton.Margin = new global::Xamarin.Forms.Thickness(0.0, 10.0);
                actionButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24744), new global::System.Action(this.OnHeaderActionClicked), null, null);
                children2.Add(actionButton);
                IList<View> children3 = stackLayout2.Children;
                global::App.ActionButton crashTestButton = new global::App.ActionButton();
                crashTestButton.Content = strings.SettingText0312;
                crashTestButton.Margin = new global::Xamarin.Forms.Thickness(0.0, 10.0);
                // The command takes one character at index 1 of a string-table entry, parses it as
                // an integer and divides 1 by it, then discards the result. Substring needs at
                // least two characters, and any exception from Substring, Parse or the division
                // propagates out of the command.
                crashTestButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24750), delegate ()
                {
                    int crash = 1 / int.Parse(global::App.StringTable.GetString(26259).Substring(1, 1));
                }, null, null);
                children3.Add(crashTestButton);
            }

            // The main settings grid has a star column for labels and sliders and a 100-unit
            // absolute column that matches the switch width.
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            grid.Padding = new global::Xamarin.Forms.Thickness(0.0, 20.0);
            grid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(100.0, GridUnitType.Absolute)
                }
            };
            RowDefinitionCollection rowDefinitionCollection = new RowDefinitionCollection();
            // Sixteen auto-height rows, one for each row index 0 to 15 used when children are
            // placed. Adding a row below would need this count raised.
            for (int row = 0; row < 16; row++)
            {
                rowDefinitionCollection.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
            }
            grid.RowDefinitions = rowDefinitionCollection;

            // The language row's button is placed across both columns, and End alignment pushes it
            // to the right edge, next to its label.
            this.languageButton = new global::App.ActionButton
            {
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.End,
                Margin = new global::Xamarin.Forms.Thickness(0.0, 10.0)
            };
            // Keeps the stored culture in step with the string store's locale. The comparison
            // ignores case, and a null stored culture is compared as an empty string.
            string lower = strings.Locale.ToLower();
            string text = this.settings.SelectedCulture;
            if (text == null)
            {
                text = string.Empty;
            }
            if (lower != text.ToLower())
            {
                // On a mismatch the store's locale overwrites the stored culture, and
                // ClearFormations runs as it does after every other settings change.
                this.settings.SelectedCulture = strings.Locale;
                global::App.AppContext.Services.Profile.ClearFormations();
            }
            // Matches with exact, case-sensitive equality against the store's locale.
            // FirstOrDefault yields null when no option matches, so this code relies on one
            // provider Title equalling the locale.
            global::App.LinkItem currentCulture = this.cultureOptions.Where(delegate (global::App.LinkItem item)
            {
                return item.Value == global::App.SettingsStore.Instance.Locale;
            }).FirstOrDefault<global::App.LinkItem>();
            this.languageButton.Content = currentCulture.Display;
            this.languageButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24761), new global::System.Action(this.ShowLanguagePicker), null, null);

            // All eight switches are created first; their states and handlers are set in separate
            // passes that follow.
            this.simplifiedLaunchSwitch = CreateSettingSwitch();
            this.musicSwitch = CreateSettingSwitch();
            this.soundSwitch = CreateSettingSwitch();
            this.realGpsSwitch = CreateSettingSwitch();
            this.gpsEnabledSwitch = CreateSettingSwitch();
            this.kilometersSwitch = CreateSettingSwitch();
            this.customMapSwitch = CreateSettingSwitch();
            this.animationsSwitch = CreateSettingSwitch();

            // Settings stored as Disable flags are shown negated, so an on switch always means the
            // feature is on; music and sound count as on whenever their volume is above zero.
            this.simplifiedLaunchSwitch.IsToggled = this.settings.UseSimplifiedLaunch;
            this.musicSwitch.IsToggled = this.settings.MusicVolume > 0f;
            this.soundSwitch.IsToggled = this.settings.SoundVolume > 0f;
            this.realGpsSwitch.IsToggled = this.settings.UseRealGPS;
            this.gpsEnabledSwitch.IsToggled = !this.settings.DisableGPSByUser;
            this.kilometersSwitch.IsToggled = this.settings.UseKilometersUOM;
            this.customMapSwitch.IsToggled = !this.settings.DisableCustomMap;
            this.animationsSwitch.IsToggled = !this.settings.DisableAnimations;

            // Handlers are attached only after the initial IsToggled values are set, and Toggled
            // fires only on a change, so the values set above never reach these handlers.
            this.simplifiedLaunchSwitch.Toggled += this.OnSimplifiedLaunchToggled;
            this.musicSwitch.Toggled += this.OnMusicToggled;
            this.soundSwitch.Toggled += this.OnSoundToggled;
            this.realGpsSwitch.Toggled += this.OnRealGpsToggled;
            this.gpsEnabledSwitch.Toggled += this.OnGpsEnabledToggled;
            this.kilometersSwitch.Toggled += this.OnKilometersToggled;
            this.customMapSwitch.Toggled += this.OnCustomMapToggled;
            this.animationsSwitch.Toggled += this.OnAnimationsToggled;

            // Each label is created for the grid row that holds its matching switch or slider.
            global::App.ThemedLabel languageLabel = CreateRowLabel(strings.Setting61Text2);
            global::App.ThemedLabel simplifiedLaunchLabel = CreateRowLabel(strings.SettingText072);
            global::App.ThemedLabel musicLabel = CreateRowLabel(strings.SettingValue70);
            global::App.ThemedLabel soundLabel = CreateRowLabel(strings.CacheEntry41Text);
            global::App.ThemedLabel mapPinLabel = CreateRowLabel(strings.SettingText774);
            // A 5-unit top margin adds a small gap between the pin-width label and the sound
            // slider just above it.
            mapPinLabel.Margin = new global::Xamarin.Forms.Thickness(0.0, 5.0, 0.0, 0.0);
            global::App.ThemedLabel kilometersLabel = CreateRowLabel(strings.CacheEntry62Text);
            global::App.ThemedLabel customMapLabel = CreateRowLabel(strings.Setting56Text);
            global::App.ThemedLabel realGpsLabel = CreateRowLabel(strings.Setting46Value);

            // Uses the Slider's default 0 to 1 range, so a stored volume above 1 is clamped by the
            // slider. The slider is hidden while music is off and is 80 percent of LayoutScale
            // wide.
            this.musicSlider = new global::Xamarin.Forms.Slider
            {
                IsVisible = this.settings.MusicVolume > 0f,
                Value = (double)this.settings.MusicVolume,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = (double)global::App.App2.LayoutScale * 0.8
            };
            // Subscribed after Value is set, so the initial value does not reach
            // OnMusicVolumeChanged.
            this.musicSlider.ValueChanged += this.OnMusicVolumeChanged;
            this.soundSlider = new global::Xamarin.Forms.Slider
            {
                IsVisible = this.settings.SoundVolume > 0f,
                Value = (double)this.settings.SoundVolume,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = (double)global::App.App2.LayoutScale * 0.8
            };
            this.soundSlider.ValueChanged += this.OnSoundVolumeChanged;
            // Brings the stored pin width back into the slider's 6 to 12 range. Any value outside
            // it, such as 3 or 15, is replaced by 9, the middle of the range.
            int num = this.settings.MapPinWidth;
            if (num < 6)
            {
                this.settings.MapPinWidth = 9;
            }
            else if (num > 12)
            {
                this.settings.MapPinWidth = 9;
            }
            // Maximum is assigned before Minimum. With the Slider's default Maximum of 1, setting
            // Minimum to 6 first would put Minimum above Maximum, which Slider rejects.
            this.mapPinSlider = new global::Xamarin.Forms.Slider
            {
                // The slider shows the mirrored width, so a stored 6 appears at 12, a stored 12 at
                // 6, and 9 stays at 9.
                Maximum = 12.0,
                Minimum = 6.0,
                Value = (double)this.MirrorPinWidth(this.settings.MapPinWidth),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = (double)global::App.App2.LayoutScale * 0.8
            };
            // Subscribed after Value is set, so the starting position does not trigger
            // OnMapPinWidthChanged.
            this.mapPinSlider.ValueChanged += this.OnMapPinWidthChanged;
            // The explanatory note shows only while real GPS is on; OnRealGpsToggled keeps its
            // visibility in step with the switch.
            this.realGpsNoteLabel = global::App.LabelFactory.CreateNamedLabel(strings.Setting47Value, NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Secondary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            this.realGpsNoteLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.realGpsNoteLabel.IsVisible = this.settings.UseRealGPS;
            // On the platform named by this string-table entry, the note gets a fixed 35-unit
            // height.
            if (global::Xamarin.Forms.Device.RuntimePlatform == global::App.StringTable.GetString(24753))
            {
                this.realGpsNoteLabel.HeightRequest = 35.0;
            }
            // On the platform named by this string-table entry the custom-map switch is always
            // enabled; on every other platform it is disabled when the server override setting is
            // set.
            global::Xamarin.Forms.Switch @switch = this.customMapSwitch;
            bool isEnabled;
            if (!(global::Xamarin.Forms.Device.RuntimePlatform == global::App.StringTable.GetString(24757)))
            {
                isEnabled = !this.settings.DisableCustomMapServerOverride;
            }
            else
            {
                isEnabled = true;
            }
            @switch.IsEnabled = isEnabled;
            global::App.ThemedLabel customMapNote;
            // A disabled switch gets an explanatory note. An enabled one gets an empty label of
            // the same style, which still fills the note row beneath it.
            if (!this.customMapSwitch.IsEnabled)
            {
                customMapNote = global::App.LabelFactory.CreateNamedLabel(strings.Setting55Text, NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Secondary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            }
            else
            {
                customMapNote = global::App.LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Secondary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            }
            customMapNote.HorizontalTextAlignment = TextAlignment.Center;
            // Built directly rather than through LabelFactory, so only vertical alignment is set
            // beyond the ThemedLabel defaults.
            global::App.ThemedLabel animationsLabel = new global::App.ThemedLabel();
            animationsLabel.Text = strings.Setting26Value3;
            animationsLabel.VerticalTextAlignment = TextAlignment.Center;
            global::App.ThemedLabel animationsNote = new global::App.ThemedLabel();
            animationsNote.Text = strings.Setting25Value3;
            animationsNote.NamedFontSize = NamedSize.Small;
            animationsNote.ForegroundTheme = global::Zennorio.Client.Enums.SkinColors.Secondary1;
            animationsNote.HorizontalTextAlignment = TextAlignment.Center;
            animationsNote.LineBreakMode = LineBreakMode.WordWrap;
            animationsNote.Margin = new global::Xamarin.Forms.Thickness(10.0, 0.0);
            // The word-wrapped note gets a fixed height: 75 units by default and 90 on the
            // platform named by this string-table entry.
            animationsNote.HeightRequest = 75.0;
            if (global::Xamarin.Forms.Device.RuntimePlatform == global::App.StringTable.GetString(24753))
            {
                animationsNote.HeightRequest = 90.0;
            }
            // Stays hidden until OnMapPinWidthChanged finds that the slider differs from the
            // stored width.
            this.mapPinNoteLabel = global::App.LabelFactory.CreateNamedLabelScaled(strings.Setting54Text, NamedSize.Micro, global::Zennorio.Client.Enums.SkinColors.Secondary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            this.mapPinNoteLabel.IsVisible = false;

            // Row layout: 0 language, 1 simplified launch, 2 to 3 music switch and slider, 4 to 5
            // sound, 6 to 8 pin-width label, slider and note, 9 kilometers, 10 to 11 real GPS and
            // its note, 12 to 13 custom map and its note, 14 to 15 animations and its note.
            grid.Children.Add(languageLabel, 0, 0);
            // The five-argument Add takes left, right, top and bottom, with right and bottom
            // exclusive, so this spans columns 0 and 1 of row 0.
            grid.Children.Add(this.languageButton, 0, 2, 0, 1);
            grid.Children.Add(simplifiedLaunchLabel, 0, 1);
            grid.Children.Add(this.simplifiedLaunchSwitch, 1, 1);
            grid.Children.Add(musicLabel, 0, 2);
            grid.Children.Add(this.musicSwitch, 1, 2);
            // Full-width rows such as this slider span both columns, so the slider can use the
            // space that the switch column takes in other rows.
            grid.Children.Add(this.musicSlider, 0, 2, 3, 4);
            grid.Children.Add(soundLabel, 0, 4);
            grid.Children.Add(this.soundSwitch, 1, 4);
            grid.Children.Add(this.soundSlider, 0, 2, 5, 6);
            grid.Children.Add(mapPinLabel, 0, 2, 6, 7);
            grid.Children.Add(this.mapPinSlider, 0, 2, 7, 8);
            grid.Children.Add(this.mapPinNoteLabel, 0, 2, 8, 9);
            grid.Children.Add(kilometersLabel, 0, 9);
            grid.Children.Add(this.kilometersSwitch, 1, 9);
            grid.Children.Add(realGpsLabel, 0, 10);
            grid.Children.Add(this.realGpsSwitch, 1, 10);
            grid.Children.Add(this.realGpsNoteLabel, 0, 2, 11, 12);
            grid.Children.Add(customMapLabel, 0, 12);
            grid.Children.Add(this.customMapSwitch, 1, 12);
            grid.Children.Add(customMapNote, 0, 2, 13, 14);
            grid.Children.Add(animationsLabel, 0, 14);
            grid.Children.Add(this.animationsSwitch, 1, 14);
            grid.Children.Add(animationsNote, 0, 2, 15, 16);
            stackLayout2.Children.Add(grid);

            // The 20-unit bottom margin separates the notifications button from the skins button
            // below it.
            global::App.ActionButton notificationsButton = new global::App.ActionButton
            {
                Content = strings.SettingTwentyThreeText,
                Margin = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 20.0),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24781), new global::System.Action(this.OpenNotificationSettings), null, null)
            };
            stackLayout2.Children.Add(notificationsButton);
            global::App.ActionButton skinsButton = new global::App.ActionButton
            {
                Content = strings.Setting13Value3,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24770), new global::System.Action(this.OpenSkins), null, null)
            };
            stackLayout2.Children.Add(skinsButton);
            // When the stored password equals the registration view model's temporary password, a
            // warning and that password are shown in the Alert1 color.
            string tempPassword = global::App.RegistrationViewModel.TempPassword;
            if (this.settings.Password == tempPassword)
            {
                global::App.ThemedLabel tempPasswordWarning = global::App.LabelFactory.CreateNamedLabel(strings.SettingText77, NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Alert1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
                stackLayout2.Children.Add(tempPasswordWarning);
                StackLayout stackLayout3 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center
                };
                stackLayout3.Children.Add(global::App.LabelFactory.CreateNamedLabel(strings.SettingText76, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                stackLayout3.Children.Add(global::App.LabelFactory.CreateNamedLabel(tempPassword, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Alert1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                stackLayout2.Children.Add(stackLayout3);
            }
            // Each link is a tappable label wrapped in 10 units of uniform padding. The same view
            // variable is reused for every link, and each one is added before the variable is
            // reassigned.
            global::Xamarin.Forms.View view = global::App.LabelFactory.CreateTappableLabel(strings.Text97, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenChangePassword), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.CacheEntry49Text, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenSwitchFactions), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.CacheEntry15Text, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenProfilePicture), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.CacheEntry52Text, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenTermsOfUse), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.CacheEntry13Text, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenPrivacyPolicy), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.SettingValue34, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OpenForums), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));
            view = global::App.LabelFactory.CreateTappableLabel(strings.Setting71Text, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.OnInfoLinkClicked), true, false);
            view.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(global::App.PaddingWrapper.WrapWithUniformPadding(view, 10));

            // Shows the four version parts as separate labels with a separator label between each
            // pair. Each part has its own tap recognizer that feeds OnGesture with numbers 1 to 4
            // from left to right.
            global::Xamarin.Forms.StackLayout versionRow = new StackLayout
            {
                HeightRequest = 40.0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            // Each part's text is the version value placed between two copies of the same
            // string-table entry.
            global::App.ThemedLabel versionPart1 = global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24787) + global::App.App2.VersionMajor + global::App.StringTable.GetString(24787), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            global::Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            tapGestureRecognizer.Command = new global::App.RelayCommand(global::App.StringTable.GetString(24794), new global::System.Action(this.OnGesture1), null, null);
            versionPart1.GestureRecognizers.Add(tapGestureRecognizer);
            versionRow.Children.Add(versionPart1);
            versionRow.Children.Add(global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24785), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            global::App.ThemedLabel versionPart2 = global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24787) + global::App.App2.VersionMinor + global::App.StringTable.GetString(24787), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            // A fresh recognizer is created for every part, so each label's tap reaches only its
            // own gesture number.
            tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            tapGestureRecognizer.Command = new global::App.RelayCommand(global::App.StringTable.GetString(24794), new global::System.Action(this.OnGesture2), null, null);
            versionPart2.GestureRecognizers.Add(tapGestureRecognizer);
            versionRow.Children.Add(versionPart2);
            versionRow.Children.Add(global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24785), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            global::App.ThemedLabel versionPart3 = global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24787) + global::App.App2.VersionBuild + global::App.StringTable.GetString(24787), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            tapGestureRecognizer.Command = new global::App.RelayCommand(global::App.StringTable.GetString(24794), new global::System.Action(this.OnGesture3), null, null);
            versionPart3.GestureRecognizers.Add(tapGestureRecognizer);
            versionRow.Children.Add(versionPart3);
            versionRow.Children.Add(global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24785), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            global::App.ThemedLabel versionPart4 = global::App.LabelFactory.CreateNamedLabel(global::App.StringTable.GetString(24787) + global::App.App2.VersionRevision + global::App.StringTable.GetString(24787), NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            tapGestureRecognizer.Command = new global::App.RelayCommand(global::App.StringTable.GetString(24794), new global::System.Action(this.OnGesture4), null, null);
            versionPart4.GestureRecognizers.Add(tapGestureRecognizer);
            versionRow.Children.Add(versionPart4);
            // Hidden until OnGesture matches a full sequence; its command opens the tool screen
            // built by ShowDebugLog.
            this.debugButton = new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = strings.ConfigValue372.ToUpper(),
                IsVisible = false,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24788), new global::System.Action(this.ShowDebugLog), null, null)
            };
            stackLayout2.Children.Add(versionRow);
            stackLayout2.Children.Add(this.debugButton);
            // Three static information lines are shown below the debug button.
            stackLayout2.Children.Add(global::App.LabelFactory.CreateNamedLabel(strings.CacheEntry56Text, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            stackLayout2.Children.Add(global::App.LabelFactory.CreateNamedLabel(strings.CacheEntry09Text, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            stackLayout2.Children.Add(global::App.LabelFactory.CreateNamedLabel(strings.SettingText382, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));

            // A tappable link that replaces the current view with a store diagnostics view.
            global::App.AnimatedTapView storeDiagnosticsLink = new global::App.AnimatedTapView();
            storeDiagnosticsLink.Text = strings.SettingText664;
            storeDiagnosticsLink.FontSize = global::App.ThemedLabel.ResolveFontSize(NamedSize.Medium);
            storeDiagnosticsLink.TextColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1);
            storeDiagnosticsLink.ClickAction = new global::System.Action(this.OpenStoreDiagnostics);
            storeDiagnosticsLink.IsClickEnabled = true;
            storeDiagnosticsLink.HorizontalOptions = LayoutOptions.Center;
            storeDiagnosticsLink.Margin = new global::Xamarin.Forms.Thickness(0.0, 20.0);
            stackLayout2.Children.Add(storeDiagnosticsLink);
            // The main-page link is added only on the platform named by this string-table entry.
            if (global::Xamarin.Forms.Device.RuntimePlatform == global::App.StringTable.GetString(24757))
            {
                global::App.AnimatedTapView mainPageLink = new global::App.AnimatedTapView();
                mainPageLink.Text = strings.SettingText494;
                mainPageLink.FontSize = global::App.ThemedLabel.ResolveFontSize(NamedSize.Medium);
                mainPageLink.TextColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1);
                mainPageLink.ClickAction = new global::System.Action(this.OpenMainPage);
                mainPageLink.IsClickEnabled = true;
                mainPageLink.HorizontalOptions = LayoutOptions.Center;
                mainPageLink.Margin = new global::Xamarin.Forms.Thickness(0.0, 20.0);
                stackLayout2.Children.Add(mainPageLink);
            }
            // Kept in a field because Dispose disposes it; tapping it shows or hides the
            // diagnostics grid.
            this.diagnosticsToggle = new global::App.AnimatedTapView();
            this.diagnosticsToggle.Text = strings.Value32;
            this.diagnosticsToggle.FontSize = global::App.ThemedLabel.ResolveFontSize(NamedSize.Medium);
            this.diagnosticsToggle.TextColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1);
            this.diagnosticsToggle.ClickAction = new global::System.Action(this.ToggleDiagnostics);
            this.diagnosticsToggle.IsClickEnabled = true;
            this.diagnosticsToggle.HorizontalOptions = LayoutOptions.Center;
            this.diagnosticsToggle.Margin = new global::Xamarin.Forms.Thickness(0.0, 20.0);
            stackLayout2.Children.Add(this.diagnosticsToggle);

            global::App.ThemedLabel CreateDiagnosticsLabel()
            {
                return global::App.LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            }

            // Starts hidden. It has a single star column, nine auto rows for the status labels and
            // one fixed 30-unit row for the refresh button at row index 9.
            this.diagnosticsGrid = new global::Xamarin.Forms.Grid
            {
                IsVisible = false,
                Padding = new global::Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 20.0)
            };
            this.diagnosticsGrid.ColumnDefinitions = new global::Xamarin.Forms.ColumnDefinitionCollection
            {
                new global::Xamarin.Forms.ColumnDefinition
                {
                    Width = new global::Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
                }
            };
            RowDefinitionCollection diagnosticsRows = new RowDefinitionCollection();
            for (int row = 0; row < 9; row++)
            {
                diagnosticsRows.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
            }
            diagnosticsRows.Add(new RowDefinition
            {
                Height = new GridLength(30.0, GridUnitType.Absolute)
            });
            this.diagnosticsGrid.RowDefinitions = diagnosticsRows;
            // The nine labels in rows 0 to 8 start empty, and RefreshDiagnostics fills them.
            this.loadingLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.loadingLabel, 0, 0);
            this.pausedLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.pausedLabel, 0, 1);
            this.completeLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.completeLabel, 0, 2);
            this.runningLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.runningLabel, 0, 3);
            this.startedAtLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.startedAtLabel, 0, 4);
            this.volumeLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.volumeLabel, 0, 5);
            this.pitchLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.pitchLabel, 0, 6);
            this.speedLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.speedLabel, 0, 7);
            this.statusLabel = CreateDiagnosticsLabel();
            this.diagnosticsGrid.Children.Add(this.statusLabel, 0, 8);
            // The button text joins two upper-cased strings with a string-table separator;
            // clicking it refills the labels.
            global::App.ActionButton refreshDiagnosticsButton = new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = strings.CacheEntry25Text.ToUpper() + global::App.StringTable.GetString(24802) + strings.Value32.ToUpper(),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24804), new global::System.Action(this.RefreshDiagnostics), null, null)
            };
            this.diagnosticsGrid.Children.Add(refreshDiagnosticsButton, 0, 9);
            stackLayout2.Children.Add(this.diagnosticsGrid);
            // Kept in a field because Dispose disposes it; tapping it toggles the three font-test
            // panels.
            this.fontTestToggle = global::App.LabelFactory.CreateTappableLabel(strings.Setting34Value, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, new global::System.Action(this.ToggleFontTest), true, false);
            this.fontTestToggle.HorizontalOptions = LayoutOptions.Center;
            stackLayout2.Children.Add(this.fontTestToggle);

            // Builds a grid with rowCount rows of 20 units and ten equal columns of 0.1 star each.
            // Only row 0 gets colored boxes, with even columns in Primary1 and odd columns in
            // Primary3. Any further rows are left for the caller to fill.
            global::Xamarin.Forms.Grid CreateStripeGrid(int rowCount)
            {
                global::Xamarin.Forms.Grid stripeGrid = new global::Xamarin.Forms.Grid
                {
                    ColumnSpacing = 0.0
                };
                for (int row = 0; row < rowCount; row++)
                {
                    stripeGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition
                    {
                        Height = new global::Xamarin.Forms.GridLength(20.0, GridUnitType.Absolute)
                    });
                }
                for (int column = 0; column < 10; column++)
                {
                    stripeGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition
                    {
                        Width = new global::Xamarin.Forms.GridLength(0.1, GridUnitType.Star)
                    });
                }
                for (int column = 0; column < 10; column++)
                {
                    stripeGrid.Children.Add(new global::Xamarin.Forms.BoxView
                    {
                        Color = global::App.SkinColorPalette.GetSkinColor((column % 2 == 0) ? global::Zennorio.Client.Enums.SkinColors.Primary1 : global::Zennorio.Client.Enums.SkinColors.Primary3)
                    }, column, 0);
                }
                return stripeGrid;
            }

            // The header has two rows: the color stripe fills row 0, and the title spans all ten
            // columns of row 1.
            this.fontTestHeader = CreateStripeGrid(2);
            this.fontTestHeader.Children.Add(global::App.LabelFactory.CreateNamedLabelScaled(strings.Setting42Value, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 0, 10, 1, 2);
            stackLayout2.Children.Add(this.fontTestHeader);

            // Twelve auto rows: 0 to 4 hold the scaled samples, 5 the zoom controls, 6 to 10 the
            // unscaled samples and 11 a spacer.
            this.fontTestGrid = new global::Xamarin.Forms.Grid();
            RowDefinitionCollection fontTestRows = new RowDefinitionCollection();
            for (int row = 0; row < 12; row++)
            {
                fontTestRows.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
            }
            this.fontTestGrid.RowDefinitions = fontTestRows;
            this.fontTestGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                }
            };

            // Sample labels get a Foreground3 background, so the area each one takes up is visible
            // against the page.
            global::App.ThemedLabel CreateSampleLabel(string sampleText, NamedSize size)
            {
                return global::App.LabelFactory.CreateNamedLabelScaled(sampleText, size, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Foreground3, TextAlignment.Start, TextAlignment.End);
            }

            // Every metrics label starts with the same string-table text, and UpdateFontMetrics
            // later replaces it.
            global::App.ThemedLabel CreateMetricsLabel()
            {
                return global::App.LabelFactory.CreateNamedLabelScaled(global::App.StringTable.GetString(24831), NamedSize.Micro, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
            }

            this.scaledLargeSample = CreateSampleLabel(strings.Setting37Value, NamedSize.Large);
            this.scaledMediumSample = CreateSampleLabel(strings.Setting38Value, NamedSize.Medium);
            this.scaledSmallSample = CreateSampleLabel(strings.Setting40Value, NamedSize.Small);
            this.scaledMicroSample = CreateSampleLabel(strings.Setting39Value, NamedSize.Micro);
            this.scaledDefaultSample = CreateSampleLabel(strings.Setting35Value, NamedSize.Default);
            // Samples are listed in the order large, medium, default, small, micro, so default
            // sits between medium and small.
            this.fontTestGrid.Children.Add(this.scaledLargeSample, 0, 0);
            this.fontTestGrid.Children.Add(this.scaledMediumSample, 0, 1);
            this.fontTestGrid.Children.Add(this.scaledDefaultSample, 0, 2);
            this.fontTestGrid.Children.Add(this.scaledSmallSample, 0, 3);
            this.fontTestGrid.Children.Add(this.scaledMicroSample, 0, 4);

            // A three-by-three grid. Row 0 holds a title across all columns, row 1 holds minus,
            // offset text and plus, and row 2 holds a note; the center column takes the remaining
            // width.
            global::Xamarin.Forms.Grid zoomGrid = new global::Xamarin.Forms.Grid();
            zoomGrid.Padding = new global::Xamarin.Forms.Thickness(0.0, 20.0);
            zoomGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });
            zoomGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(30.0, GridUnitType.Absolute)
            });
            zoomGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });
            zoomGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });
            zoomGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            zoomGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });
            zoomGrid.Children.Add(global::App.LabelFactory.CreateNamedLabelScaled(strings.Setting41Value, NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Primary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 0, 3, 0, 1);
            // Shows the current font offset; tapping it schedules a fresh metrics reading without
            // changing the offset.
            this.fontOffsetLabel = global::App.LabelFactory.CreateNamedLabelScaled(strings.Setting36Value + global::App.StringTable.GetString(24811) + this.settings.FontOffset.ToString(), NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Primary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
            global::Xamarin.Forms.TapGestureRecognizer fontOffsetTap = new global::Xamarin.Forms.TapGestureRecognizer();
            fontOffsetTap.Command = new global::App.RelayCommand(global::App.StringTable.GetString(24812), new global::System.Action(this.ScheduleFontMetricsUpdate), null, null);
            this.fontOffsetLabel.GestureRecognizers.Add(fontOffsetTap);
            zoomGrid.Children.Add(this.fontOffsetLabel, 1, 1);
            // An image-only button with no borders and a transparent overlay; IncreaseFontOffset
            // and DecreaseFontOffset switch its IsActive state at the range limits.
            this.fontDecreaseButton = new global::App.ActionButton();
            this.fontDecreaseButton.BordersVisible = false;
            this.fontDecreaseButton.OverlayColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent);
            this.fontDecreaseButton.Content = new global::App.CachedImageView(false)
            {
                ImageKind = global::Zennorio.Client.Enums.ImageEnum.BTN_ZOOM_OUT
            };
            this.fontDecreaseButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24817), new global::System.Action(this.DecreaseFontOffset), null, null);
            this.fontDecreaseButton.HeightRequest = 30.0;
            zoomGrid.Children.Add(this.fontDecreaseButton, 0, 1);
            this.fontIncreaseButton = new global::App.ActionButton();
            this.fontIncreaseButton.BordersVisible = false;
            this.fontIncreaseButton.OverlayColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent);
            this.fontIncreaseButton.Content = new global::App.CachedImageView(false)
            {
                ImageKind = global::Zennorio.Client.Enums.ImageEnum.BTN_ZOOM_IN
            };
            this.fontIncreaseButton.ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24823), new global::System.Action(this.IncreaseFontOffset), null, null);
            this.fontIncreaseButton.HeightRequest = 30.0;
            zoomGrid.Children.Add(this.fontIncreaseButton, 2, 1);
            zoomGrid.Children.Add(global::App.LabelFactory.CreateNamedLabelScaled(strings.Setting54Text, NamedSize.Micro, global::Zennorio.Client.Enums.SkinColors.Secondary1, global::Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 0, 3, 2, 3);
            this.fontTestGrid.Children.Add(zoomGrid, 0, 5);

            // The unscaled samples fill rows 6 to 10 in the same order as the scaled ones above
            // the zoom controls.
            this.largeSample = CreateSampleLabel(strings.Setting37Value, NamedSize.Large);
            this.mediumSample = CreateSampleLabel(strings.Setting38Value, NamedSize.Medium);
            this.smallSample = CreateSampleLabel(strings.Setting40Value, NamedSize.Small);
            this.microSample = CreateSampleLabel(strings.Setting39Value, NamedSize.Micro);
            this.defaultSample = CreateSampleLabel(strings.Setting35Value, NamedSize.Default);
            this.fontTestGrid.Children.Add(this.largeSample, 0, 6);
            this.fontTestGrid.Children.Add(this.mediumSample, 0, 7);
            this.fontTestGrid.Children.Add(this.defaultSample, 0, 8);
            this.fontTestGrid.Children.Add(this.smallSample, 0, 9);
            this.fontTestGrid.Children.Add(this.microSample, 0, 10);

            // Each metrics label shares a grid cell with a sample label. Grid draws later children
            // over earlier ones, so the metric text overlays its sample.
            this.scaledLargeMetrics = CreateMetricsLabel();
            this.scaledMediumMetrics = CreateMetricsLabel();
            this.scaledSmallMetrics = CreateMetricsLabel();
            this.scaledMicroMetrics = CreateMetricsLabel();
            this.scaledDefaultMetrics = CreateMetricsLabel();
            this.largeMetrics = CreateMetricsLabel();
            this.mediumMetrics = CreateMetricsLabel();
            this.smallMetrics = CreateMetricsLabel();
            this.microMetrics = CreateMetricsLabel();
            this.defaultMetrics = CreateMetricsLabel();
            this.fontTestGrid.Children.Add(this.scaledLargeMetrics, 0, 0);
            this.fontTestGrid.Children.Add(this.scaledMediumMetrics, 0, 1);
            this.fontTestGrid.Children.Add(this.scaledDefaultMetrics, 0, 2);
            this.fontTestGrid.Children.Add(this.scaledSmallMetrics, 0, 3);
            this.fontTestGrid.Children.Add(this.scaledMicroMetrics, 0, 4);
            this.fontTestGrid.Children.Add(this.largeMetrics, 0, 6);
            this.fontTestGrid.Children.Add(this.mediumMetrics, 0, 7);
            this.fontTestGrid.Children.Add(this.defaultMetrics, 0, 8);
            this.fontTestGrid.Children.Add(this.smallMetrics, 0, 9);
            this.fontTestGrid.Children.Add(this.microMetrics, 0, 10);
            // An invisible 10-unit box fills row 11 as bottom spacing.
            this.fontTestGrid.Children.Add(new global::Xamarin.Forms.BoxView
            {
                HeightRequest = 10.0,
                Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent)
            }, 0, 11);
            stackLayout2.Children.Add(this.fontTestGrid);

            // The footer stripe has one row, holding only the colored boxes.
            this.fontTestFooter = CreateStripeGrid(1);
            stackLayout2.Children.Add(this.fontTestFooter);

            // A 30-unit box adds empty space at the end of the scroll content.
            stackLayout2.Children.Add(new BoxView
            {
                HeightRequest = 30.0
            });
            // The three font-test panels all start hidden, which keeps them in step when
            // ToggleFontTest flips each one.
            this.fontTestHeader.IsVisible = false;
            this.fontTestGrid.IsVisible = false;
            this.fontTestFooter.IsVisible = false;
            // The scroll view has 20 units of padding and a Background3 fill, and it holds the
            // whole stack built above.
            global::Xamarin.Forms.ScrollView scrollView = new global::Xamarin.Forms.ScrollView
            {
                Padding = new global::Xamarin.Forms.Thickness(20.0),
                Content = stackLayout2,
                BackgroundColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background3)
            };
            // With AbsoluteLayoutFlags.All, the rectangle (0,0,1,1) is read as proportions, so the
            // scroll view fills the entire layout.
            this.Children.Add(scrollView, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            // Sits in the header; its command calls GoBack.
            global::App.ImageLabelRow backButton = new global::App.ImageLabelRow
            {
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Start,
                Image = global::Zennorio.Client.Enums.ImageEnum.ICN_DOUBLE_ARROW,
                Text = strings.SettingValue64.ToUpper(),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(24842), new global::System.Action(this.GoBack), null, null)
            };
            // The header band spans the full width proportionally and is 33 units tall in absolute
            // units. The 1-unit line at y 32 lies inside that band and uses the same color.
            // Children added later draw on top, so the back button sits above the band and the
            // band above the scroll view.
            BoxView headerBackground = new BoxView();
            headerBackground.Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background1);
            this.Children.Add(headerBackground, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 33.0), AbsoluteLayoutFlags.WidthProportional);
            BoxView headerLine = new BoxView();
            headerLine.Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background1);
            this.Children.Add(headerLine, new Xamarin.Forms.Rectangle(0.0, 32.0, 1.0, 1.0), AbsoluteLayoutFlags.WidthProportional);
            this.Children.Add(backButton, new Xamarin.Forms.Rectangle(5.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.None);
            // From here on the toggle handlers write user changes to settings.
            this.isInitializing = false;
        }

        private void OpenMainPage()
        {
            // Each call replaces the current navigation context with a new InfoPage.
            global::App.AppContext.Services.Navigation.SetContext(new global::App.InfoPage());
        }

        private void OpenStoreDiagnostics()
        {
            global::App.AppContext.Services.Navigation.SetContext(new global::App.StoreDiagnosticsView());
        }

        private void OpenSkins()
        {
            // The skin page's Initialize runs before the page is handed to navigation, so it is
            // built before it is shown.
            global::App.SkinPage skinPage = new global::App.SkinPage();
            skinPage.Initialize();
            global::App.AppContext.Services.Navigation.SetContext(skinPage);
        }

        private void OpenNotificationSettings()
        {
            // On the platform named by this string-table entry, only the notification permission
            // is checked and no page opens; on every other platform a notification settings page
            // is loaded and shown.
            if (global::Xamarin.Forms.Device.RuntimePlatform == global::App.StringTable.GetString(24835))
            {
                global::App.AppContext.Services.Notifications.CheckPermission();
                return;
            }
            global::App.NotificationSettingsPage notificationSettingsPage = new global::App.NotificationSettingsPage();
            notificationSettingsPage.Load();
            global::App.AppContext.Services.Navigation.SetContext(notificationSettingsPage);
        }

        /// <summary>
        /// Simplified launch cannot be turned off while animations are disabled. In that case the
        /// switch is forced back on, an info overlay explains why, and the setting is left
        /// unchanged. Otherwise the switch state is stored and formations are cleared.
        /// </summary>
        private void OnSimplifiedLaunchToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (this.isInitializing)
            {
                return;
            }
            if (this.settings.DisableAnimations && !this.simplifiedLaunchSwitch.IsToggled)
            {
                // The flag is set around the programmatic change so that the Toggled event it
                // raises returns early instead of running this logic again.
                this.isInitializing = true;
                this.simplifiedLaunchSwitch.IsToggled = true;
                this.isInitializing = false;
                global::App.AppContext.GameState.Overlay.ShowInfo(global::App.SettingsStore.Instance.Setting27Value3, null);
                return;
            }
            this.settings.UseSimplifiedLaunch = this.simplifiedLaunchSwitch.IsToggled;
            global::App.AppContext.Services.Profile.ClearFormations();
        }

        /// <summary>
        /// Flips each of the three panels on its own. They stay in step only because they start
        /// hidden together and change only here.
        /// </summary>
        private void ToggleFontTest()
        {
            this.fontTestHeader.IsVisible = !this.fontTestHeader.IsVisible;
            this.fontTestGrid.IsVisible = !this.fontTestGrid.IsVisible;
            global::Xamarin.Forms.Grid grid = this.fontTestFooter;
            bool isVisible = !this.fontTestFooter.IsVisible;
            grid.IsVisible = isVisible;
            // Metrics are scheduled only when the panels become visible, because the sample
            // heights are read after layout.
            if (this.fontTestGrid.IsVisible)
            {
                this.ScheduleFontMetricsUpdate();
            }
        }

        /// <summary>
        /// Flips the diagnostics grid, and refreshes its labels only when it becomes visible.
        /// </summary>
        private void ToggleDiagnostics()
        {
            global::Xamarin.Forms.Grid grid = this.diagnosticsGrid;
            bool isVisible = !this.diagnosticsGrid.IsVisible;
            grid.IsVisible = isVisible;
            if (this.diagnosticsGrid.IsVisible)
            {
                this.RefreshDiagnostics();
            }
        }

        /// <summary>
        /// Starts the location tracker on every refresh, then reads its state into the nine labels.
        /// Each boolean is shown as the first or second of two string-table entries. The volume,
        /// pitch and speed labels show latitude, longitude and accuracy in meters, and the status
        /// label shows the provider.
        /// </summary>
        private void RefreshDiagnostics()
        {
            global::App.ILocationTracker state = global::App.AppContext.Services.Location;
            state.Start();
            this.loadingLabel.Text = global::App.StringTable.GetString(24859) + (state.IsLoading ? global::App.StringTable.GetString(24872) : global::App.StringTable.GetString(24855));
            this.pausedLabel.Text = global::App.StringTable.GetString(24876) + (state.AreLocationProvidersOff ? global::App.StringTable.GetString(24872) : global::App.StringTable.GetString(24855));
            this.completeLabel.Text = global::App.StringTable.GetString(24893) + (state.IsComplete ? global::App.StringTable.GetString(24872) : global::App.StringTable.GetString(24855));
            this.runningLabel.Text = global::App.StringTable.GetString(24897) + (state.HasFreshFix ? global::App.StringTable.GetString(24872) : global::App.StringTable.GetString(24855));
            // The last-fix time is formatted with InvariantCulture, so the format string gives the
            // same output whatever the device's culture.
            this.startedAtLabel.Text = global::App.StringTable.GetString(24939) + state.LastFixUtc.ToString(global::App.StringTable.GetString(24953), global::System.Globalization.CultureInfo.InvariantCulture);
            this.volumeLabel.Text = global::App.StringTable.GetString(24960) + state.Latitude.ToString();
            this.pitchLabel.Text = global::App.StringTable.GetString(24955) + state.Longitude.ToString();
            this.speedLabel.Text = global::App.StringTable.GetString(24951) + state.AccuracyMeters.ToString();
            this.statusLabel.Text = global::App.StringTable.GetString(24912) + state.Provider;
        }

        /// <summary>
        /// Metrics are read on a later pass through ScheduleAction, after layout has given the sample labels
        /// their new Height values. Reading them immediately would show stale heights.
        /// </summary>
        private void ScheduleFontMetricsUpdate()
        {
            global::App.AppContext.Services.PropertyNotifier.ScheduleAction(1, 0, new global::System.Action(this.UpdateFontMetrics), global::App.StringTable.GetString(24989), false);
        }

        /// <summary>
        /// The font offset moves in steps of 1 between -5 and 5. After a step the samples are
        /// resized and metrics are scheduled for after layout. For example, going from 4 to 5
        /// deactivates the increase button, and the decrease button is reactivated because 5 is
        /// above -5.
        /// </summary>
        private void IncreaseFontOffset()
        {
            if (this.settings.FontOffset < 5.0)
            {
                this.settings.FontOffset += 1.0;
                global::App.AppContext.Services.Profile.ClearFormations();
                this.UpdateFontSamples();
                this.ScheduleFontMetricsUpdate();
                if (this.settings.FontOffset > 4.0)
                {
                    this.fontIncreaseButton.IsActive = false;
                }
                if (this.settings.FontOffset > -5.0)
                {
                    this.fontDecreaseButton.IsActive = true;
                }
            }
        }

        /// <summary>
        /// The mirror of IncreaseFontOffset: going from -4 to -5 deactivates the decrease button,
        /// and the increase button is reactivated because -5 is below 5.
        /// </summary>
        private void DecreaseFontOffset()
        {
            if (this.settings.FontOffset > -5.0)
            {
                this.settings.FontOffset -= 1.0;
                global::App.AppContext.Services.Profile.ClearFormations();
                this.UpdateFontSamples();
                this.ScheduleFontMetricsUpdate();
                if (this.settings.FontOffset < -4.0)
                {
                    this.fontDecreaseButton.IsActive = false;
                }
                if (this.settings.FontOffset < 5.0)
                {
                    this.fontIncreaseButton.IsActive = true;
                }
            }
        }

        /// <summary>
        /// Rewrites the offset text and reads the five unscaled sample sizes again from
        /// LabelFactory.GetNamedSize. The scaled samples in rows 0 to 4 are not touched here. The
        /// unscaled metrics labels are set to the current Micro size.
        /// </summary>
        private void UpdateFontSamples()
        {
            this.fontOffsetLabel.Text = global::App.SettingsStore.Instance.Setting36Value + global::App.StringTable.GetString(24997) + this.settings.FontOffset.ToString();
            this.largeSample.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Large);
            this.mediumSample.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Medium);
            this.smallSample.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Small);
            this.microSample.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
            this.defaultSample.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Default);
            this.largeMetrics.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
            this.mediumMetrics.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
            this.smallMetrics.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
            this.microMetrics.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
            this.defaultMetrics.FontSize = global::App.LabelFactory.GetNamedSize(NamedSize.Micro);
        }

        /// <summary>
        /// The switch shows animations as enabled, so the stored flag is its negation. Turning
        /// animations off also forces simplified launch on, both on its switch (with the guard set)
        /// and in settings. Turning animations back on leaves simplified launch as it is.
        /// </summary>
        private void OnAnimationsToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (this.isInitializing)
            {
                return;
            }
            this.settings.DisableAnimations = !this.animationsSwitch.IsToggled;
            if (this.settings.DisableAnimations)
            {
                this.isInitializing = true;
                this.simplifiedLaunchSwitch.IsToggled = true;
                this.isInitializing = false;
                this.settings.UseSimplifiedLaunch = true;
            }
            global::App.AppContext.Services.Profile.ClearFormations();
        }

        /// <summary>
        /// Stores the negated switch state as DisableCustomMap and clears formations, except while
        /// the page is being built.
        /// </summary>
        private void OnCustomMapToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                this.settings.DisableCustomMap = !this.customMapSwitch.IsToggled;
                global::App.AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        /// Stores whether distances use kilometers and clears formations, except while the page is
        /// being built.
        /// </summary>
        private void OnKilometersToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                this.settings.UseKilometersUOM = this.kilometersSwitch.IsToggled;
                global::App.AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        /// Outside initialization, stores the choice, clears formations and resumes the location
        /// service. The note's visibility is updated in every case, including during
        /// initialization.
        /// </summary>
        private void OnRealGpsToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                this.settings.UseRealGPS = this.realGpsSwitch.IsToggled;
                global::App.AppContext.Services.Profile.ClearFormations();
                global::App.AppContext.Services.Location.Resume();
            }
            this.realGpsNoteLabel.IsVisible = this.realGpsSwitch.IsToggled;
        }

        /// <summary>
        /// The switch shows GPS as enabled, so DisableGPSByUser stores its negation. The location
        /// service is then resumed so it can pick up the change.
        /// </summary>
        private void OnGpsEnabledToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                this.settings.DisableGPSByUser = !this.gpsEnabledSwitch.IsToggled;
                global::App.AppContext.Services.Profile.ClearFormations();
                global::App.AppContext.Services.Location.Resume();
            }
        }

        /// <summary>
        /// In this code the Animations service's Scale carries the sound volume. Turning sound on
        /// shows the slider and raises a zero value to 1.0, the slider's maximum. That assignment
        /// raises ValueChanged, so OnSoundVolumeChanged also writes the volume and schedules a
        /// save. Scale is then copied into SoundVolume.
        /// </summary>
        private void OnSoundToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                if (this.soundSwitch.IsToggled)
                {
                    this.soundSlider.IsVisible = true;
                    if (this.soundSlider.Value == 0.0)
                    {
                        this.soundSlider.Value = 1.0;
                    }
                    global::App.AppContext.Services.Animations.Scale = this.soundSlider.Value;
                }
                else
                {
                    this.soundSlider.IsVisible = false;
                    global::App.AppContext.Services.Animations.Scale = 0.0;
                }
                global::App.AppContext.Services.Animations.Stop();
                this.settings.SoundVolume = (float)global::App.AppContext.Services.Animations.Scale;
                global::App.AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        /// The same flow as OnSoundToggled, with the Animations service's Speed carrying the music
        /// volume and MusicVolume receiving it.
        /// </summary>
        private void OnMusicToggled(object sender, global::Xamarin.Forms.ToggledEventArgs e)
        {
            if (!this.isInitializing)
            {
                if (this.musicSwitch.IsToggled)
                {
                    this.musicSlider.IsVisible = true;
                    if (this.musicSlider.Value == 0.0)
                    {
                        this.musicSlider.Value = 1.0;
                    }
                    global::App.AppContext.Services.Animations.Speed = this.musicSlider.Value;
                }
                else
                {
                    this.musicSlider.IsVisible = false;
                    global::App.AppContext.Services.Animations.Speed = 0.0;
                }
                global::App.AppContext.Services.Animations.Stop();
                this.settings.MusicVolume = (float)global::App.AppContext.Services.Animations.Speed;
                global::App.AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        /// Each change after the first one this handler sees calls Animations.Stop. The new value
        /// goes straight into Speed and MusicVolume, and a save is scheduled.
        /// </summary>
        private void OnMusicVolumeChanged(object sender, global::Xamarin.Forms.ValueChangedEventArgs e)
        {
            if (!this.isInitializing)
            {
                if (this.musicSliderReady)
                {
                    global::App.AppContext.Services.Animations.Stop();
                }
                global::App.AppContext.Services.Animations.Speed = e.NewValue;
                this.settings.MusicVolume = (float)e.NewValue;
                this.ScheduleSave();
            }
            // Set even during initialization, so the flag records only that at least one
            // ValueChanged event has arrived.
            this.musicSliderReady = true;
        }

        /// <summary>
        /// The same flow as the music handler, applied to Scale and SoundVolume.
        /// </summary>
        private void OnSoundVolumeChanged(object sender, global::Xamarin.Forms.ValueChangedEventArgs e)
        {
            if (!this.isInitializing)
            {
                if (this.soundSliderReady)
                {
                    global::App.AppContext.Services.Animations.Stop();
                }
                global::App.AppContext.Services.Animations.Scale = e.NewValue;
                this.settings.SoundVolume = (float)e.NewValue;
                this.ScheduleSave();
            }
            this.soundSliderReady = true;
        }

        /// <summary>
        /// Shows the note and schedules a save only when the truncated slider value differs from
        /// the stored width. The save itself stores the mirrored, rounded slider value.
        /// </summary>
        private void OnMapPinWidthChanged(object sender, global::Xamarin.Forms.ValueChangedEventArgs e)
        {
            if (!this.isInitializing)
            {
                if (this.mapPinSliderReady)
                {
                    global::App.AppContext.Services.Animations.Stop();
                }
                if (this.settings.MapPinWidth != (int)this.mapPinSlider.Value)
                {
                    this.ScheduleSave();
                    this.mapPinNoteLabel.IsVisible = true;
                }
            }
            this.mapPinSliderReady = true;
        }

        /// <summary>
        /// Builds a separate tool screen with three rows of buttons above a word-wrapped label
        /// holding the logger's type-count report, then navigates to it. The label is kept in
        /// debugLabel so the report buttons can rewrite its text later.
        /// </summary>
        private void ShowDebugLog()
        {
            StackLayout debugLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            // The first row holds a device-info refresh, a type-count refresh, and a button whose
            // command is GoBack.
            StackLayout toolsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            toolsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.ConfigValue382,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25029), new global::System.Action(this.OnServiceActionClicked), null, null)
            });
            toolsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.CacheEntry25Text,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25058), new global::System.Action(this.ShowTrackerSummary), null, null)
            });
            toolsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.Text101,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25012), new global::System.Action(this.GoBack), null, null)
            });
            debugLayout.Children.Add(toolsRow);
            // The second row holds status records, named amounts, a stats reset, and a button that
            // passes the label text to Session.Login.
            StackLayout dataRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            dataRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.StringTable.GetString(25070),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25021), new global::System.Action(this.ShowStatusRecords), null, null)
            });
            dataRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.StringTable.GetString(24998),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25021), new global::System.Action(this.ShowNamedAmounts), null, null)
            });
            dataRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.StringTable.GetString(25055),
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25042), new global::System.Action(this.ResetTracker), null, null)
            });
            dataRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.ConfigValue392,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25037), new global::System.Action(this.ShareDebugText), null, null)
            });
            debugLayout.Children.Add(dataRow);
            // The third row runs RunAction with ids 3, 2 and 1, in that order from left to right.
            StackLayout actionsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            actionsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.ConfigValue402,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25064), new global::System.Action(this.OnAction3Clicked), null, null)
            });
            actionsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.ConfigValue422,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25064), new global::System.Action(this.OnAction2Clicked), null, null)
            });
            actionsRow.Children.Add(new global::App.ActionButton
            {
                HeightRequest = 30.0,
                Content = global::App.SettingsStore.Instance.ConfigValue412,
                ClickCommand = new global::App.RelayCommand(global::App.StringTable.GetString(25064), new global::System.Action(this.OnAction1Clicked), null, null)
            });
            debugLayout.Children.Add(actionsRow);
            this.debugLabel = global::App.LabelFactory.CreateNamedLabel(global::App.AppContext.Services.Logger.GetTypeCountsReport(), NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Background1, TextAlignment.Start, TextAlignment.Start);
            this.debugLabel.LineBreakMode = LineBreakMode.WordWrap;
            debugLayout.Children.Add(this.debugLabel);
            debugLayout.BackgroundColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background1);
            // A new scroll view is created on each call, replacing the one stored by any earlier
            // call.
            this.debugScrollView = new global::Xamarin.Forms.ScrollView
            {
                Content = debugLayout
            };
            global::App.AppContext.Services.Navigation.SetContext(this.debugScrollView);
        }

        /// <summary>
        /// The work is queued through Notify. Only exceptions thrown while queuing are caught here.
        /// Exceptions inside the async lambda are not caught by this try block. The notify argument
        /// is not read.
        /// </summary>
        private void RunAction(int actionId, bool notify)
        {
            try
            {
                global::App.AppContext.Services.PropertyNotifier.Notify(new global::System.Action(async () =>
                {
                    // Inside the queued lambda, the launch check is awaited before the session is
                    // reset with the given action id, the skin state is reset and the current
                    // session is restarted.
                    await global::App.AppContext.Services.Navigation.CheckLaunchAsync();
                    global::App.AppContext.GameState.ResetSession(global::App.StringTable.GetString(26293), actionId);
                    global::App.AppContext.Services.Skins.ResetSkinStateAsync();
                    global::App.NavigationManager.CurrentSession.Restart(true);
                }), global::App.StringTable.GetString(25082));
            }
            catch (global::System.Exception ex)
            {
                // Only a failure to queue the work reaches this handler; it is traced as
                // ignorable, and the debugger breaks if one is attached.
                global::App.TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, global::App.StringTable.GetString(26125) + ex.Message);
                if (global::System.Diagnostics.Debugger.IsAttached)
                {
                    global::System.Diagnostics.Debugger.Break();
                }
            }
        }

        private void OnServiceActionClicked()
        {
            // Refreshes the device information service; nothing on screen changes here.
            global::App.AppContext.Services.DeviceInfo.Refresh();
        }

        /// <summary>
        /// Refills the label with a fresh type-count report; this does nothing if the tool screen
        /// was never opened.
        /// </summary>
        private void ShowTrackerSummary()
        {
            if (this.debugLabel != null)
            {
                this.debugLabel.Text = global::App.AppContext.Services.Logger.GetTypeCountsReport();
            }
        }

        /// <summary>
        /// Lists the logger's method summaries by Limit, highest first. Each record becomes one
        /// line showing Limit, Penalty, Bonus, Rank, Score and Title, joined by string-table pieces
        /// and ended with a separator. This does nothing before ShowDebugLog has created the label.
        /// </summary>
        private void ShowStatusRecords()
        {
            if (this.debugLabel == null)
            {
                return;
            }
            string text = string.Empty;
            foreach (global::App.StatusRecord record in global::App.AppContext.Services.Logger.GetMethodSummaries().OrderByDescending((global::App.StatusRecord item) => item.Limit))
            {
                string line = global::App.StringTable.GetString(26129) + record.Limit.ToString()
                    + global::App.StringTable.GetString(26135) + record.Penalty.ToString()
                    + global::App.StringTable.GetString(26158) + record.Bonus.ToString()
                    + global::App.StringTable.GetString(26169) + record.Rank.ToString()
                    + global::App.StringTable.GetString(26160) + record.Score.ToString()
                    + global::App.StringTable.GetString(26187) + record.Title + global::App.StringTable.GetString(26190);
                text = text + line + global::App.StringTable.GetString(26176);
            }
            this.debugLabel.Text = text;
        }

        /// <summary>
        /// Writes one line per relative sample, as its name, a string-table separator and the
        /// amount converted to a whole number with Convert.ToInt64.
        /// </summary>
        private void ShowNamedAmounts()
        {
            if (this.debugLabel != null)
            {
                string text = string.Empty;
                foreach (global::App.NamedAmount2 amount in global::App.AppContext.Services.Logger.GetRelativeSamples())
                {
                    string str = amount.Name + global::App.StringTable.GetString(26178) + Convert.ToInt64(amount.Amount).ToString();
                    text = text + str + global::App.StringTable.GetString(26180);
                }
                this.debugLabel.Text = text;
            }
        }

        /// <summary>
        /// Clears the logger's method statistics without refreshing the label, so the text shown
        /// stays as it was until another report button is pressed.
        /// </summary>
        private void ResetTracker()
        {
            global::App.AppContext.Services.Logger.ClearMethodStats();
        }

        /// <summary>
        /// Passes the current label text to the session's Login call; this does nothing when the
        /// label does not exist.
        /// </summary>
        private void ShareDebugText()
        {
            if (this.debugLabel != null)
            {
                global::App.AppContext.Services.Session.Login(this.debugLabel.Text);
            }
        }

        /// <summary>
        /// Opens a selection view over the options built once in Initialize; the chosen item comes
        /// back through OnLanguageSelected.
        /// </summary>
        private void ShowLanguagePicker()
        {
            global::App.SelectionLayout selectionLayout = new global::App.SelectionLayout
            {
                Items = this.cultureOptions,
                SelectedCallback = new global::System.Action<global::App.LinkItem>(this.OnLanguageSelected)
            };
            global::App.AppContext.Services.Navigation.SetContext(selectionLayout);
        }

        /// <summary>
        /// Updates the button text and the stored culture, clears formations and sends the
        /// preference to the server. It then queues two info overlays: a fixed message, and a value
        /// looked up by key in the chosen language.
        /// </summary>
        private void OnLanguageSelected(global::App.LinkItem language)
        {
            this.languageButton.Content = language.Display;
            this.settings.SelectedCulture = language.Value;
            global::App.AppContext.Services.Profile.ClearFormations();
            // On a failed response the debugger breaks only if one is attached; otherwise the
            // failure is ignored and the local change stays.
            global::App.AppContext.Api.ProfileClient.SavePreferences(new global::App.ResultCallback<global::Zennorio.Client.Models.Svc.ResponseBase>(delegate (global::Zennorio.Client.Models.Svc.ResponseBase response)
            {
                if (!response.Success && global::System.Diagnostics.Debugger.IsAttached)
                {
                    global::System.Diagnostics.Debugger.Break();
                }
            }), language.Value);
            // The overlays run later through the property notifier rather than inline.
            global::App.AppContext.Services.PropertyNotifier.ScheduleAction(0, 200, new global::System.Action(delegate
            {
                global::App.AppContext.GameState.Overlay.ShowInfo(global::App.SettingsStore.Instance.Setting54Text, null);
                try
                {
                    // Looks up the value for a string-table key in the chosen culture; any
                    // exception from the lookup or the overlay is swallowed.
                    string text = global::App.SettingsStore.GetValue(global::App.StringTable.GetString(26260), language.Value, true);
                    global::App.AppContext.GameState.Overlay.ShowInfo(text, null);
                }
                catch (global::System.Exception)
                {
                    if (global::System.Diagnostics.Debugger.IsAttached)
                    {
                        global::System.Diagnostics.Debugger.Break();
                    }
                }
            }), global::App.StringTable.GetString(26182), false);
        }

        private void OpenForums()
        {
            // Each of these link handlers passes a fixed page id with a 0 argument and a null
            // argument to NavigateTo.
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.Forums, 0, null);
        }

        private void OpenSwitchFactions()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.SwitchFactions, 0, null);
        }

        private void OpenChangePassword()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.WebChangePassword, 0, null);
        }

        private void OpenTermsOfUse()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.TermsOfUse, 0, null);
        }

        private void OpenPrivacyPolicy()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.PrivacyPolicy, 0, null);
        }

        /// <summary>
        /// Renews the session token; the page itself is not changed.
        /// </summary>
        private void OnInfoLinkClicked()
        {
            global::App.AppContext.Services.Session.RenewToken();
        }

        private void OpenProfilePicture()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(global::Zennorio.Client.Events.NavPages.WebProfilePic, 0, null);
        }

        /// <summary>
        /// The back button and the tool screen's back button both call this; it schedules a launch
        /// check rather than popping a view.
        /// </summary>
        private void GoBack()
        {
            global::App.AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// Allows at most one pending save. A slider drag raises many ValueChanged events, but only
        /// the first schedules SaveAudioAndPinSettings. The flag is cleared when that save runs, so
        /// the next change schedules again.
        /// </summary>
        private void ScheduleSave()
        {
            if (!this.saveScheduled)
            {
                this.saveScheduled = true;
                global::App.AppContext.Services.PropertyNotifier.ScheduleAction(2, 0, new global::System.Action(this.SaveAudioAndPinSettings), global::App.StringTable.GetString(26221), true);
            }
        }

        /// <summary>
        /// Reflects a width around 9 as 18 minus width, so 6 and 12 swap, 7 and 11 swap, and 9
        /// stays at 9. Applying it twice gives back the original width, which is why the same
        /// function converts between stored widths and slider positions in both directions.
        /// </summary>
        private int MirrorPinWidth(int width)
        {
            return 9 + (9 - width);
        }

        /// <summary>
        /// Only the debug button's click handlers and the two tap toggles are released here.
        /// </summary>
        public void Dispose()
        {
            this.debugButton.ClearClickHandlers();
            this.fontTestToggle.Dispose();
            this.diagnosticsToggle.Dispose();
        }

        /// <summary>
        /// The tester button runs action 2, and the other header button runs action 1.
        /// </summary>
        private void OnTesterActionClicked()
        {
            this.RunAction(2, true);
        }

        private void OnHeaderActionClicked()
        {
            this.RunAction(1, true);
        }

        /// <summary>
        /// These four wrappers turn each version label's tap into its number for OnGesture.
        /// </summary>
        private void OnGesture1()
        {
            this.OnGesture(1);
        }

        private void OnGesture2()
        {
            this.OnGesture(2);
        }

        private void OnGesture3()
        {
            this.OnGesture(3);
        }

        private void OnGesture4()
        {
            this.OnGesture(4);
        }

        /// <summary>
        /// Writes a description for each sample: its font size, its measured height, and that
        /// height as a percentage of ReferenceWidth. A height of 24 against a ReferenceWidth of 480
        /// gives 5. Heights are read after layout through ScheduleFontMetricsUpdate. Any exception
        /// is traced as ignorable.
        /// </summary>
        private void UpdateFontMetrics()
        {
            try
            {
                string Describe(double fontSize, global::Xamarin.Forms.VisualElement sample)
                {
                    return string.Concat(new string[]
                    {
                        fontSize.ToString(global::App.StringTable.GetString(26214)),
                        global::App.StringTable.GetString(26234),
                        sample.Height.ToString(global::App.StringTable.GetString(26224)),
                        global::App.StringTable.GetString(26231),
                        (sample.Height * 100.0 / global::App.App2.ReferenceWidth).ToString(global::App.StringTable.GetString(26224)),
                        global::App.StringTable.GetString(26253)
                    });
                }

                // Scaled samples are described with GetNamedSizeScaled, and unscaled samples with
                // GetNamedSize.
                this.scaledLargeMetrics.Text = Describe(global::App.LabelFactory.GetNamedSizeScaled(NamedSize.Large), this.scaledLargeSample);
                this.scaledMediumMetrics.Text = Describe(global::App.LabelFactory.GetNamedSizeScaled(NamedSize.Medium), this.scaledMediumSample);
                this.scaledSmallMetrics.Text = Describe(global::App.LabelFactory.GetNamedSizeScaled(NamedSize.Small), this.scaledSmallSample);
                this.scaledMicroMetrics.Text = Describe(global::App.LabelFactory.GetNamedSizeScaled(NamedSize.Micro), this.scaledMicroSample);
                this.scaledDefaultMetrics.Text = Describe(global::App.LabelFactory.GetNamedSizeScaled(NamedSize.Default), this.scaledDefaultSample);
                this.largeMetrics.Text = Describe(global::App.LabelFactory.GetNamedSize(NamedSize.Large), this.largeSample);
                this.mediumMetrics.Text = Describe(global::App.LabelFactory.GetNamedSize(NamedSize.Medium), this.mediumSample);
                this.smallMetrics.Text = Describe(global::App.LabelFactory.GetNamedSize(NamedSize.Small), this.smallSample);
                this.microMetrics.Text = Describe(global::App.LabelFactory.GetNamedSize(NamedSize.Micro), this.microSample);
                this.defaultMetrics.Text = Describe(global::App.LabelFactory.GetNamedSize(NamedSize.Default), this.defaultSample);
            }
            catch (global::System.Exception ex)
            {
                global::App.TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, global::App.StringTable.GetString(26255) + ex.Message);
                if (global::System.Diagnostics.Debugger.IsAttached)
                {
                    global::System.Diagnostics.Debugger.Break();
                }
            }
        }

        /// <summary>
        /// These three tool-screen buttons run actions 3, 2 and 1.
        /// </summary>
        private void OnAction3Clicked()
        {
            this.RunAction(3, true);
        }

        private void OnAction2Clicked()
        {
            this.RunAction(2, true);
        }

        private void OnAction1Clicked()
        {
            this.RunAction(1, true);
        }

        /// <summary>
        /// Runs once per scheduled save. Volumes are read from the Animations service's Speed and
        /// Scale rather than from the sliders. The pin width is rounded and then mirrored, so a
        /// slider at 7.6 rounds to 8 and is stored as 10. The flag is cleared last so the next
        /// change can schedule again.
        /// </summary>
        private void SaveAudioAndPinSettings()
        {
            this.settings.MusicVolume = (float)global::App.AppContext.Services.Animations.Speed;
            this.settings.SoundVolume = (float)global::App.AppContext.Services.Animations.Scale;
            this.settings.MapPinWidth = this.MirrorPinWidth((int)global::System.Math.Round(this.mapPinSlider.Value));
            global::App.AppContext.Services.Profile.ClearFormations();
            this.saveScheduled = false;
        }

        /// <summary>
        /// These four labels hold rows 5 to 8 of the diagnostics grid and show latitude, longitude,
        /// accuracy and provider.
        /// </summary>
        private global::App.ThemedLabel volumeLabel;

        private global::App.ThemedLabel pitchLabel;

        private global::App.ThemedLabel speedLabel;

        private global::App.ThemedLabel statusLabel;

        /// <summary>
        /// Number of taps on the fourth version part; once it passes 20, each later gesture stops
        /// animations.
        /// </summary>
        private int gestureCount;

        /// <summary>
        /// Each button's IsActive state is switched off at its end of the -5 to 5 offset range and
        /// back on when the offset moves away from that end.
        /// </summary>
        private global::App.ActionButton fontDecreaseButton;

        private global::App.ActionButton fontIncreaseButton;

        /// <summary>
        /// Cached list of expected taps; null until the RemainingGestures getter builds it, and set
        /// to null again by OnGesture.
        /// </summary>
        private global::System.Collections.Generic.List<int> gestureSequence;

        /// <summary>
        /// True from ScheduleSave until SaveAudioAndPinSettings runs, and it blocks duplicate
        /// scheduling in between.
        /// </summary>
        private bool saveScheduled;

        /// <summary>
        /// The profile's settings object, shared with the rest of the app; every handler writes
        /// changes into it directly.
        /// </summary>
        private global::Zennorio.Client.Models.Storage.AppSettings settings;

        /// <summary>
        /// Built once in Initialize and used both to find the current language and to fill the
        /// picker.
        /// </summary>
        private global::System.Collections.Generic.List<global::App.LinkItem> cultureOptions;

        private global::App.ActionButton languageButton;

        /// <summary>
        /// Hidden until the version-tap sequence completes; Dispose clears its click handlers.
        /// </summary>
        private global::App.ActionButton debugButton;

        /// <summary>
        /// Replaced on each ShowDebugLog call.
        /// </summary>
        private global::Xamarin.Forms.ScrollView debugScrollView;

        /// <summary>
        /// Null until ShowDebugLog runs; the report handlers check it and do nothing while it is
        /// null.
        /// </summary>
        private global::Xamarin.Forms.Label debugLabel;

        private global::Xamarin.Forms.Switch simplifiedLaunchSwitch;

        private global::Xamarin.Forms.Switch musicSwitch;

        private global::Xamarin.Forms.Slider musicSlider;

        /// <summary>
        /// Each of these flags becomes true after its slider's first ValueChanged event, and from
        /// then on changes also call Animations.Stop.
        /// </summary>
        private bool musicSliderReady;

        private global::Xamarin.Forms.Switch soundSwitch;

        private global::Xamarin.Forms.Slider soundSlider;

        private bool soundSliderReady;

        /// <summary>
        /// Holds a mirrored width in the 6 to 12 range rather than the stored value.
        /// </summary>
        private global::Xamarin.Forms.Slider mapPinSlider;

        private bool mapPinSliderReady;

        private global::Xamarin.Forms.Switch gpsEnabledSwitch;

        private global::Xamarin.Forms.Switch realGpsSwitch;

        private global::Xamarin.Forms.Switch kilometersSwitch;

        private global::Xamarin.Forms.Switch customMapSwitch;

        private global::Xamarin.Forms.Switch animationsSwitch;

        /// <summary>
        /// True while Initialize runs and around programmatic switch changes; the toggle handlers
        /// skip their settings writes while it is set.
        /// </summary>
        private bool isInitializing;

        /// <summary>
        /// Shows the current font offset and is tapped to re-measure the samples.
        /// </summary>
        private global::Xamarin.Forms.Label fontOffsetLabel;
        /// <summary>
        /// Shown after a pin-width change that differs from the stored value.
        /// </summary>
        private global::App.ThemedLabel mapPinNoteLabel;
        /// <summary>
        /// The scaled samples in rows 0 to 4 of the font-test grid; they are sized only once, at
        /// creation.
        /// </summary>
        private global::App.ThemedLabel scaledLargeSample;
        private global::App.ThemedLabel scaledMediumSample;
        private global::App.ThemedLabel scaledSmallSample;
        private global::App.ThemedLabel scaledMicroSample;
        private global::App.ThemedLabel scaledDefaultSample;
        /// <summary>
        /// The unscaled samples in rows 6 to 10; UpdateFontSamples resizes them after each offset
        /// change.
        /// </summary>
        private global::App.ThemedLabel largeSample;
        private global::App.ThemedLabel mediumSample;
        private global::App.ThemedLabel smallSample;
        private global::App.ThemedLabel microSample;
        private global::App.ThemedLabel defaultSample;
        /// <summary>
        /// The metrics labels overlay the sample in the same grid cell; UpdateFontMetrics replaces
        /// their text.
        /// </summary>
        private global::App.ThemedLabel scaledLargeMetrics;
        private global::App.ThemedLabel scaledMediumMetrics;
        private global::App.ThemedLabel scaledSmallMetrics;
        private global::App.ThemedLabel scaledMicroMetrics;
        private global::App.ThemedLabel scaledDefaultMetrics;
        private global::App.ThemedLabel largeMetrics;
        private global::App.ThemedLabel mediumMetrics;
        private global::App.ThemedLabel smallMetrics;
        private global::App.ThemedLabel microMetrics;
        private global::App.ThemedLabel defaultMetrics;
        /// <summary>
        /// Visible only while real GPS is on.
        /// </summary>
        private global::App.ThemedLabel realGpsNoteLabel;
        /// <summary>
        /// The header, grid and footer are flipped together by ToggleFontTest.
        /// </summary>
        private global::Xamarin.Forms.Grid fontTestHeader;
        private global::Xamarin.Forms.Grid fontTestGrid;
        private global::Xamarin.Forms.Grid fontTestFooter;
        /// <summary>
        /// Both tap toggles are disposed in Dispose.
        /// </summary>
        private global::App.AnimatedTapView fontTestToggle;
        /// <summary>
        /// Hidden until ToggleDiagnostics shows it, which also refreshes its labels.
        /// </summary>
        private global::Xamarin.Forms.Grid diagnosticsGrid;
        private global::App.AnimatedTapView diagnosticsToggle;
        /// <summary>
        /// These five labels hold rows 0 to 4 of the diagnostics grid and show the loading,
        /// providers-off, complete and fresh-fix flags and the last fix time.
        /// </summary>
        private global::App.ThemedLabel loadingLabel;
        private global::App.ThemedLabel pausedLabel;
        private global::App.ThemedLabel completeLabel;
        private global::App.ThemedLabel runningLabel;
        private global::App.ThemedLabel startedAtLabel;
    }
}
