/*
 * Builds a full-screen reward panel over a slowly spinning background image, in one of five
 * layouts chosen by the PanelSide value given to the constructor: mission, prize, level-up, or one
 * of two combat kinds (OptionA and OptionC). Each constructor stores only the data its layout
 * needs, then calls BuildLayout, which reads those fields to fill a bordered grid, and then
 * StartSpin, which needs the background image that BuildLayout creates. The same panelType field
 * later picks which social message Share sends. Mission stars fade in through a deferred,
 * staggered animation. Dispose stops the spin loop by clearing the flag that its repeat callback
 * reads.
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
    /// Layers two children: the rotating background image first, then the framed content grid,
    /// which fills the whole layout and so is drawn above the image.
    /// </summary>
    class MissionRewardView : AbsoluteLayout, IDisposable
    {
        /// <summary>
        /// Selects the branch of BuildLayout, whether a share button is shown, and which message
        /// Share sends; each constructor sets it before calling BuildLayout.
        /// </summary>
        private PanelSide panelType;
        private LeveledUpDto levelUp;
        private PrizeDto prize;
        private MissionRewardDto missionReward;
        /// <summary>
        /// Created in BuildLayout and rotated by SetRotation; SpinAsync must not run before
        /// BuildLayout has set it.
        /// </summary>
        private CachedImageView gloryImage;
        /// <summary>
        /// Kept so Dispose can drop the running spin animation.
        /// </summary>
        private Animation rotateAnimation;
        /// <summary>
        /// Read by the animation's repeat callback at the end of each cycle; while true the spin
        /// restarts, and once false the current turn is the last.
        /// </summary>
        private bool isRotating;
        private Label messageLabel;
        private string messageText;
        /// <summary>
        /// Id passed with the share message: the mission id for mission panels, the caller's id for
        /// combat panels, and left at 0 for prize and level-up panels, which never send it.
        /// </summary>
        private int shareId;
        private int newLevel;
        /// <summary>
        /// Heading and value text shown beside the icon on combat panels.
        /// </summary>
        private string mainHeading;
        private string mainHeadingValue;
        /// <summary>
        /// On combat panels built without an ImageEnum, this string is passed to
        /// ImageFactory.CreateNamedImage as the icon source rather than shown as text.
        /// </summary>
        private string botBannerHeading;
        /// <summary>
        /// Combat icon; BuildLayout uses it only when it differs from ImageEnum.None, and otherwise
        /// falls back to botBannerHeading.
        /// </summary>
        private ImageEnum image;
        private string prizeCode;
        private PropertyBinder binder;

        #region Constructors

        /// <summary>
        /// Constructor for Mission achievement
        /// </summary>
        internal MissionRewardView(MissionRewardDto missionReward)
        {
            // Checked before any field is set, because BuildLayout reads IsDaily, Stars, Title and
            // the reward counts from this object.
            if (missionReward == null)
            {
                throw new InvalidOperationException(StringTable.GetString(6099));
            }

            // Mission panels share with this id, so a share sends the mission rather than a medal
            // or rank.
            this.shareId = missionReward.MissionId;
            this.binder = new PropertyBinder(null);

            // Mission panels use OptionE, the only panel type whose share button can be hidden
            // (for daily missions).
            panelType = PanelSide.OptionE;
            this.missionReward = missionReward;

            // BuildLayout must come before StartSpin, because the spin animates the background
            // image that BuildLayout creates.
            BuildLayout();
            StartSpin();

            // The panel opens with two sounds: the one every reward panel plays, and the one
            // the mission, prize and level-up panels play.
            AppContext.Services.Animations.FadeOut();
            AppContext.Services.Animations.SlideIn();
        }

        /// <summary>
        /// Constructor for Prize achievement
        /// </summary>
        internal MissionRewardView(PanelSide achievementType, PrizeDto prize)
        {
            this.binder = new PropertyBinder(null);
            // Only OptionD is accepted here; the prize itself is not checked, so callers must pass
            // a non-null prize because BuildLayout reads its image, title, message and rewards.
            if (achievementType != PanelSide.OptionD) { throw new InvalidOperationException(StringTable.GetString(6133)); }

            // With OptionD, BuildLayout drops the middle divider and the default header, and no
            // share button is added.
            panelType = achievementType;
            this.prize = prize;

            BuildLayout();
            StartSpin();

            AppContext.Services.Animations.FadeOut();
            AppContext.Services.Animations.SlideIn();
        }

        /// <summary>
        /// Constructor for Level Up achievement
        /// </summary>
        internal MissionRewardView(PanelSide achievementType, int newLevel, LeveledUpDto levelUp, string prizeCode)
        {
            this.binder = new PropertyBinder(null);
            // Only OptionB is accepted; levelUp must be non-null, because BuildLayout reads its
            // formation, scope, base and reward fields.
            if (achievementType != PanelSide.OptionB) { throw new InvalidOperationException(StringTable.GetString(5148)); }

            panelType = achievementType;


            // newLevel is shown twice: in the big number over the badge and after the level text
            // in the content column.
            this.newLevel = newLevel;
            this.levelUp = levelUp;
            this.prizeCode = prizeCode;
            BuildLayout();
            StartSpin();

            AppContext.Services.Animations.FadeOut();
            AppContext.Services.Animations.SlideIn();
        }

        /// <summary>
        /// Constructor for a combat - capture, battle, player achievement
        /// </summary>
        internal MissionRewardView(PanelSide achievementType, string mainHeading, string mainHeadingValue, string botBannerHeading, int ncircId)
        {
            this.binder = new PropertyBinder(null);

            // Both combat kinds share one layout; they differ only in the message Share sends
            // (Medal for OptionA, Rank for OptionC).
            if (achievementType == PanelSide.OptionA || achievementType == PanelSide.OptionC)
            {
                panelType = achievementType;

                this.mainHeading = mainHeading;
                this.mainHeadingValue = mainHeadingValue;
                this.botBannerHeading = botBannerHeading;

                // Combat panels carry no prize code.
                prizeCode = null;

                // Stored so Share can send it with a Medal or Rank message.
                this.shareId = ncircId;

                BuildLayout();
                StartSpin();

                AppContext.Services.Animations.FadeOut();
                // Combat panels play their own second sound instead of the one the mission, prize
                // and level-up panels play.
                AppContext.Services.Animations.Bounce();
            }


            else { throw new InvalidOperationException(StringTable.GetString(5159)); }
        }

        /// <summary>
        /// Constructor for a combat - capture, battle, player achievement
        /// </summary>
        internal MissionRewardView(PanelSide achievementType, string mainHeading, string mainHeadingValue, ImageEnum image, int ncircId)
        {
            this.binder = new PropertyBinder(null);
            // Same checks and layout as the string-icon combat constructor, except that the icon
            // comes from an ImageEnum and botBannerHeading stays null.
            if (achievementType == PanelSide.OptionA || achievementType == PanelSide.OptionC)
            {
                panelType = achievementType;

                this.image = image;
                this.mainHeading = mainHeading;
                this.mainHeadingValue = mainHeadingValue;

                this.shareId = ncircId;

                prizeCode = null;

                BuildLayout();
                StartSpin();

                AppContext.Services.Animations.FadeOut();
                // Combat panels pair FadeOut with Bounce, like the other combat constructor,
                // instead of SlideIn.
                AppContext.Services.Animations.Bounce();
            }
            else { throw new InvalidOperationException(StringTable.GetString(5198)); }
        }

        #endregion

        /// <summary>
        /// Public, but every constructor already calls it once after BuildLayout.
        /// </summary>
        public void StartSpin()
        {
            // The spin starts inside SpinAsync, which waits briefly before it commits the
            // animation.
            SafeTaskRunner.RunSafely(this.SpinAsync);
        }


        #region Display

        /// <summary>
        /// Builds the layout of the achievement according to its type.
        /// </summary>
        private void BuildLayout()
        {
            // Sets the solid panel colour behind both the spinning image and the framed grid.
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // Built first and added before the grid, so the grid draws over it.
            this.gloryImage = new CachedImageView(true) { ImageKind = ImageEnum.BG_GLORY };
            // PositionProportional centres the image at (0.5, 0.5) while the width and height stay
            // absolute: a square whose side is App2.ReferenceWidth.
            this.Children.Add(this.gloryImage, new Rectangle(0.5, 0.5, App2.ReferenceWidth, App2.ReferenceWidth), AbsoluteLayoutFlags.PositionProportional);

            // Column layout: 0 and 4 are 1-pixel borders, 1 is the 100-wide icon column, 2 is a
            // 60-wide gap, and 3 takes the remaining width. The 1-pixel rows carry divider lines,
            // and the two half-star rows 0 and 11 split the leftover height equally, which centres
            // the box vertically.
            Grid layout = new Grid
            {
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 5,
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    /* Border1 */ new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    /* Icon    */ new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                    /* Border2 */ new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                    /* Contnet */ new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    /* Border3 */ new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                },
                RowDefinitions =
                {
                    /* Border1 */ new RowDefinition { Height = new GridLength(.5, GridUnitType.Star) },
                    /* Border2 */ new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    /* Header1 */ new RowDefinition { Height = GridLength.Auto },
                    /* Border3 */ new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    /* Header2 */ new RowDefinition { Height = GridLength.Auto },
                    /* Header3 */ new RowDefinition { Height = GridLength.Auto },
                    /* Icon    */ new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    /* Content */ new RowDefinition { Height = GridLength.Auto },
                    /* Border3 */ new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    /* Button  */ new RowDefinition { Height = GridLength.Auto },
                    /* Border4 */ new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    /* Footer  */ new RowDefinition { Height = new GridLength(.5, GridUnitType.Star) },
                }
            };

            // Children.Add(view, left, right, top, bottom) uses exclusive right and bottom values,
            // so 0,5,1,11 fills columns 0–4 and rows 1–10: the whole box between the half-star
            // margin rows.
            layout.Children.Add(new BoxView { BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3) }, 0, 5, 1, 11);
            //TOP BORDER
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 5, 1, 2);
            // Row 3 is the 1-pixel divider under the logo in row 2.
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 5, 3, 4);
            // Prize panels leave out the row 6 divider between the headers and the content.
            if (panelType != PanelSide.OptionD)
            {
                // Spans only columns 1–3, so this divider stops short of the left and right
                // borders.
                layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 4, 6, 7);
            }
            //BOTTOM BORDER
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 5, 10, 11);
            //LEFT BORDER
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 1, 11);
            //RIGHT BORDER
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 4, 5, 1, 11);



            // The logo sits in row 2, an Auto row, so its 40-pixel height request sets that row's
            // height.
            CachedImageView logo = ImageFactory.CreateImage(ImageEnum.ICN_LOGO1, false);
            logo.HorizontalOptions = LayoutOptions.Center;
            logo.HeightRequest = 40;

            layout.Children.Add(logo, 0, 5, 2, 3);


            // Level-up and combat panels get this two-line header in rows 4 and 5; mission and
            // prize panels fill those rows themselves further down.
            if (panelType != PanelSide.OptionD && panelType != PanelSide.OptionE)
            {
                // Joins an upper-cased settings text, a separator string, and the player's
                // codename from the game state's Hud, upper-cased.
                Label header1line1 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Text113.ToUpper() + StringTable.GetString(5225) + AppContext.GameState.Hud.Codename.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                header1line1.HorizontalOptions = LayoutOptions.Center;
                layout.Children.Add(header1line1, 1, 4, 4, 5);

                Label header1line2 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue112, NamedSize.Default, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                header1line2.HorizontalOptions = LayoutOptions.Center;
                layout.Children.Add(header1line2, 1, 4, 5, 6);
            }


            // Mission branch: icon in column 1 of row 7, completion heading in row 4, an optional
            // title in row 5, and a rewards grid in columns 2–3 of row 7.
            if (panelType == PanelSide.OptionE)
            {
                // The icon follows the mission's action id, unless IsDaily is true, in which case
                // the daily icon replaces it.
                ImageEnum missionActionImageEnum = MissionIcons.GetMissionIcon((MissionActionEnum)this.missionReward.MissionActionId);
                if (missionReward.IsDaily == true)
                {
                    missionActionImageEnum = ImageEnum.ICN_DAILY;
                }
                // Children.Add(view, column, row) places this in column 1, row 7; VerticalOptions
                // Start keeps it at the top when the content beside it is taller.
                CachedImageView achievementIcon = new CachedImageView(false) { ImageKind = missionActionImageEnum, WidthRequest = 100, HeightRequest = 100, VerticalOptions = LayoutOptions.Start };

                layout.Children.Add(achievementIcon, 1, 7);

                Label subHeaderMissionComplete = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText483, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                subHeaderMissionComplete.LineBreakMode = LineBreakMode.WordWrap;
                subHeaderMissionComplete.HorizontalOptions = LayoutOptions.Center;
                subHeaderMissionComplete.HorizontalTextAlignment = TextAlignment.Center;

                layout.Children.Add(subHeaderMissionComplete, 1, 4, 4, 5);


                // Without a title, row 5 stays empty and, being Auto, collapses to zero height.
                if (!string.IsNullOrEmpty(this.missionReward.Title))
                {
                    Label missionTitle = LabelFactory.CreateNamedLabel(this.missionReward.Title, NamedSize.Default, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                    missionTitle.HorizontalOptions = LayoutOptions.Center;
                    layout.Children.Add(missionTitle, 1, 4, 5, 6);
                }

                // Row 0 (35 high) holds up to three 30-wide stars, and row 1 holds the message
                // across all four columns; reward lines add 15-pixel row pairs from row 2 onward.
                Grid rewardGridArea = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 10,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                };

                // Collects the star images so they can be revealed one by one; they start at
                // Opacity 0 and stay hidden until that reveal runs.
                List<CachedImageView> lArrayStars = new List<CachedImageView>();

                // Stars maps to a count of 0–3 images: for example Stars = 2 adds stars in columns
                // 0 and 1. A value of 0 or less adds none, and a value above 3 still shows three.
                if (this.missionReward.Stars > 0)
                {
                    CachedImageView r1 = new CachedImageView(false) { ImageKind = ImageEnum.ICN_GOLDSTAR, WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center, Opacity = 0 };
                    rewardGridArea.Children.Add(r1, 0, 0);
                    lArrayStars.Add(r1);
                }
                if (this.missionReward.Stars > 1)
                {
                    CachedImageView r2 = new CachedImageView(false) { ImageKind = ImageEnum.ICN_GOLDSTAR, WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center, Opacity = 0 };
                    rewardGridArea.Children.Add(r2, 1, 0);
                    lArrayStars.Add(r2);
                }
                // The third star is the last; no higher Stars value adds more.
                if (this.missionReward.Stars > 2)
                {
                    CachedImageView r3 = new CachedImageView(false) { ImageKind = ImageEnum.ICN_GOLDSTAR, WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center, Opacity = 0 };
                    rewardGridArea.Children.Add(r3, 2, 0);
                    lArrayStars.Add(r3);
                }

                // Called while the list is built but before the panel is on screen; the reveal
                // itself is handed off and runs later.
                this.RevealStars(lArrayStars);

                // The message is also stored in fields, so the label can be reached after layout.
                if (!string.IsNullOrEmpty(this.missionReward.Message))
                {
                    this.messageText = this.missionReward.Message;
                    this.messageLabel = LabelFactory.CreateNamedLabel(this.messageText, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                    this.messageLabel.Margin = new Thickness(0, 0, 0, 10);
                    rewardGridArea.Children.Add(this.messageLabel, 0, 4, 1, 2);
                }


                // Next free row of the rewards grid after the star row (0) and the message row
                // (1). For example, with both qredits and cubes, qredits take rows 2–3, tRow
                // becomes 4, and cubes take rows 4–5; with cubes only, cubes take rows 2–3.
                int tRow = 2;
                // Each reward adds two 15-pixel rows: the amount line and a caption line below it.
                // The icon spans both rows in column 0.
                if (this.missionReward.QreditsAwarded > 0)
                {
                    rewardGridArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) });
                    rewardGridArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) });

                    // Column-span arguments 0,1 and row span tRow..tRow+2 keep the icon in column
                    // 0 across both new rows.
                    rewardGridArea.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_QREDIT_SM, false), 0, 1, tRow, tRow + 2);
                    rewardGridArea.Children.Add(LabelFactory.CreateNamedLabel(NumberFormatter.FormatOrDefault(this.missionReward.QreditsAwarded, 0, StringTable.GetString(5227)) + StringTable.GetString(5225) + SettingsStore.Instance.Value22.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 4, tRow, tRow + 1);
                    rewardGridArea.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue152.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 4, tRow + 1, tRow + 2);

                    tRow += 2;
                }

                // Adds its own two rows at the current tRow. tRow is not advanced afterwards,
                // since nothing else is placed below.
                if (this.missionReward.CubesAwarded > 0)
                {
                    rewardGridArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) });
                    rewardGridArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) });

                    // Cube text comes from FormatCubes, which picks a different suffix when the
                    // amount is exactly 1.
                    rewardGridArea.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_CUBE, false), 0, 1, tRow, tRow + 2);
                    rewardGridArea.Children.Add(LabelFactory.CreateNamedLabel(this.FormatCubes(this.missionReward.CubesAwarded), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 4, tRow, tRow + 1);
                    rewardGridArea.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue152.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 4, tRow + 1, tRow + 2);
                }

                // Placed in columns 2–3 of row 7, to the right of the mission icon in column 1.
                layout.Children.Add(rewardGridArea, 2, 4, 7, 8);
            }

            else if (panelType == PanelSide.OptionB)
            {
                // Level badge: a 100×100 absolute layout that stacks two full-size images and the
                // level number, all sized proportionally to fill it.
                AbsoluteLayout iconSpotlight = new AbsoluteLayout { VerticalOptions = LayoutOptions.Start, HeightRequest = 100, WidthRequest = 100 };

                // The two images are drawn in the order added, so the inner one sits over the
                // outer one.
                CachedImageView iconCamo = new CachedImageView(false) { ImageKind = ImageEnum.BTN_OUTTER1, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                iconSpotlight.Children.Add(iconCamo, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

                CachedImageView iconSMCenter = new CachedImageView(false) { ImageKind = ImageEnum.BTN_INNER1, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                iconSpotlight.Children.Add(iconSMCenter, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

                // The text column starts with an upper-cased settings text, a separator string and
                // the new level.
                Label iconContnet = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue61.ToUpper() + StringTable.GetString(5225) + this.newLevel.ToString(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                StackLayout rightContent = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };
                rightContent.Children.Add(iconContnet);
                // Big number (size 50), centred over the two badge images; it is added last, so it
                // draws on top.
                Label tempcontent = LabelFactory.CreateSizedLabel(this.newLevel.ToString(), 50, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                tempcontent.HorizontalTextAlignment = TextAlignment.Center;
                tempcontent.VerticalTextAlignment = TextAlignment.Center;
                iconSpotlight.Children.Add(tempcontent, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);

                // Badge in column 1, row 7, the same icon cell the other panel types use.
                layout.Children.Add(iconSpotlight, 1, 7);

                // Each unlock section below first adds a 1-pixel divider, then a 30-wide icon
                // column beside a two-line label; only sections whose condition holds appear, in a
                // fixed order: formation, scope, base, consumable, qredits, cubes.
                if (this.levelUp.FormationFamilyIdUpgraded > 0)
                {
                    rightContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

                    Grid formationGrid = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 10,
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                        },
                    };
                    formationGrid.Children.Add(ImageFactory.CreateImage(FormationIcons2.GetIcon(FormationConverter.GetFormationFamilyEnum(this.levelUp.FormationFamilyIdUpgraded), FormationIconStatusEnum.Ready), false), 0, 1, 0, 2);
                    formationGrid.Children.Add(LabelFactory.CreateNamedLabel(FormationConverter.GetFormationFamilyName(this.levelUp.FormationFamilyIdUpgraded).ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);

                    // The second line depends on the FormationFamilyUnlocked flag: one settings
                    // text when it is true and another when it is false; the first line is the
                    // family name either way.
                    if (this.levelUp.FormationFamilyUnlocked)
                    {
                        formationGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue122.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);
                    }
                    else
                    {
                        formationGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue172.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);
                    }

                    rightContent.Children.Add(formationGrid);
                }

                // The award carries an upgrade id, which is first mapped to its family id; both
                // the icon and the name are looked up by that family id.
                if (this.levelUp.ScopeUpgradeIdUnlocked > 0)
                {
                    rightContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

                    Grid scopeGrid = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 10,
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                        },
                    };

                    int scopeUpgradeFamilyId = ScopeUpgradeConverter.GetScopeUpgradeFamilyIdByScopeUpgradeId(this.levelUp.ScopeUpgradeIdUnlocked);

                    scopeGrid.Children.Add(ImageFactory.CreateImage(ImageIconMapper.GetIcon(scopeUpgradeFamilyId, false), false), 0, 1, 0, 2);
                    scopeGrid.Children.Add(LabelFactory.CreateNamedLabel(ScopeUpgradeConverter.GetUpgradeFamilyName(scopeUpgradeFamilyId).ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
                    scopeGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue122.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);

                    rightContent.Children.Add(scopeGrid);
                }


                // Unlike the other sections, this one is driven by a flag rather than by an id or
                // amount.
                if (this.levelUp.NewBaseUnlocked)
                {
                    rightContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

                    Grid baseGrid = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 10,
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                        },
                    };
                    baseGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_BASECREATE, false), 0, 1, 0, 2);
                    baseGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue132.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
                    baseGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue122.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);

                    rightContent.Children.Add(baseGrid);
                }

                // Reward rows come from the shared helpers, so level-up and prize panels draw
                // consumables, qredits and cubes the same way.
                if (this.levelUp.ConsumableIdAwarded > 0)
                {
                    this.AddConsumableRow(rightContent, this.levelUp.ConsumableIdAwarded, this.levelUp.ConsumableQtyAwarded);
                }
                if (this.levelUp.QreditsAwarded > 0)
                {
                    this.AddQreditsRow(rightContent, this.levelUp.QreditsAwarded);
                }
                if (this.levelUp.CubesAwarded > 0)
                {
                    this.AddCubesRow(rightContent, this.levelUp.CubesAwarded);
                }

                // The text column goes in columns 2–3 of row 7, beside the badge.
                layout.Children.Add(rightContent, 2, 4, 7, 8);

            }
            else if (panelType == PanelSide.OptionD)
            {
                // Prize icon: a built-in ImageEnum is used first, then the image URL; with
                // neither, column 1 of row 7 stays empty.
                if (this.prize.ImageEnum != ImageEnum.None)
                {
                    CachedImageView prizeImage = new CachedImageView(false) { ImageKind = this.prize.ImageEnum, WidthRequest = 100, HeightRequest = 100, VerticalOptions = LayoutOptions.Start };

                    layout.Children.Add(prizeImage, 1, 7);
                }

                else if (!string.IsNullOrEmpty(this.prize.ImageUrl))
                {
                    // Built by name from the URL rather than from an ImageEnum, then given the
                    // same 100×100, top-aligned sizing as the built-in case.
                    CachedImageView prizeImage = ImageFactory.CreateNamedImage(this.prize.ImageUrl, true);
                    prizeImage.WidthRequest = 100;
                    prizeImage.HeightRequest = 100;
                    prizeImage.VerticalOptions = LayoutOptions.Start;

                    layout.Children.Add(prizeImage, 1, 7);
                }

                // Collects the message and the reward rows; it is placed in row 7 after all of
                // them are added.
                StackLayout rightContent = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };

                // The prize title goes into the header row 4, in place of the level-up and combat
                // header, which prize panels skip.
                if (!string.IsNullOrEmpty(this.prize.Title))
                {
                    Label header = LabelFactory.CreateNamedLabel(this.prize.Title, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                    header.LineBreakMode = LineBreakMode.WordWrap;
                    header.HorizontalOptions = LayoutOptions.Center;
                    header.HorizontalTextAlignment = TextAlignment.Center;

                    layout.Children.Add(header, 1, 4, 4, 5);
                }



                if (!string.IsNullOrEmpty(this.prize.Message))
                {
                    rightContent.Children.Add(LabelFactory.CreateNamedLabel(this.prize.Message, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
                }

                // Same order as level-up rewards: consumable, then qredits, then cubes, each
                // preceded by a divider.
                if (this.prize.ConsumableIdAwarded > 0)
                {
                    this.AddConsumableRow(rightContent, this.prize.ConsumableIdAwarded, this.prize.ConsumableQtyAwarded);
                }
                if (this.prize.QreditsAwarded > 0)
                {
                    this.AddQreditsRow(rightContent, this.prize.QreditsAwarded);
                }
                if (this.prize.CubesAwarded > 0)
                {
                    this.AddCubesRow(rightContent, this.prize.CubesAwarded);
                }

                // Columns 2–3 of row 7, beside the prize icon.
                layout.Children.Add(rightContent, 2, 4, 7, 8);
            }
            else if (panelType == PanelSide.OptionA || panelType == PanelSide.OptionC)
            {
                // Combat content: a 100-wide icon column spanning both rows, and the heading and
                // value stacked in the second column.
                Grid rightContent = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 10,
                    ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                    RowDefinitions = {
                            new RowDefinition { Height = GridLength.Auto },
                            new RowDefinition { Height = GridLength.Auto },
                        },
                };

                // An ImageEnum other than None wins; otherwise a non-empty botBannerHeading is
                // used as the image name; with neither, the icon column stays empty.
                if (image != ImageEnum.None)
                {
                    CachedImageView captureIcon = new CachedImageView(false) { ImageKind = this.image, WidthRequest = 100, HeightRequest = 100, Margin = new Thickness(0, 10), VerticalOptions = LayoutOptions.Start };
                    rightContent.Children.Add(captureIcon, 0, 1, 0, 2);
                }

                else if (!string.IsNullOrEmpty(this.botBannerHeading))
                {
                    // Unlike the ImageEnum branch, this icon gets no vertical margin.
                    CachedImageView captureIcon = ImageFactory.CreateNamedImage(this.botBannerHeading, true);
                    captureIcon.WidthRequest = 100;
                    captureIcon.HeightRequest = 100;
                    captureIcon.VerticalOptions = LayoutOptions.Start;

                    rightContent.Children.Add(captureIcon, 0, 1, 0, 2);
                }



                // The heading is always added, even when null, so the grid keeps its two-row
                // shape.
                rightContent.Children.Add(LabelFactory.CreateNamedLabel(this.mainHeading, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
                rightContent.Children.Add(LabelFactory.CreateNamedLabel(this.mainHeadingValue, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);

                // Unlike the other panels, combat content spans columns 1–3, because its icon is
                // inside this inner grid rather than in column 1 of the outer grid.
                layout.Children.Add(rightContent, 1, 4, 7, 8);
            }

            // Every panel type gets a close button wired to Close.
            CloseButtonView btnClose = new CloseButtonView { ClickCommand = new RelayCommand(StringTable.GetString(5229), () => this.Close(), null, null) };
            // Spans columns 2–4 and rows 1–5, overlapping the logo and header area to the right of
            // the icon column.
            layout.Children.Add(btnClose, 2, 5, 1, 6);


            // A share button appears for combat, level-up and non-daily mission panels. Prize
            // panels and daily missions get none, which matches Share having no case for OptionD.
            if (panelType == PanelSide.OptionC || panelType == PanelSide.OptionA || (panelType == PanelSide.OptionE && !this.missionReward.IsDaily) || panelType == PanelSide.OptionB)
            {
                // Row 8 divider sits above the share button; without a share button, rows 8 and 9
                // hold nothing and row 9 (Auto) collapses.
                layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 }, 0, 5, 8, 9);

                // The button spans the whole width in row 9, centred, and its command runs Share.
                ImageLabelRow btnShare = new ImageLabelRow { HeightRequest = 40, Image = ImageEnum.ICN_SHARE_CIRCLE, Text = SettingsStore.Instance.CacheEntry36Text.ToUpper(), HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(10), VerticalOptions = LayoutOptions.Center, ClickCommand = new RelayCommand(StringTable.GetString(5219), () => this.Share(), null, null) };
                layout.Children.Add(btnShare, 0, 5, 9, 10);
            }

            // The flags make the grid fill this layout at full proportional size, above the
            // background image added earlier.
            this.Children.Add(layout, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Appends a divider and a two-row cube entry to a stacked content column; the icon spans
        /// both rows of the 30-wide first column.
        /// </summary>
        private void AddCubesRow(StackLayout layout, int creditAmount)
        {
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

            Grid gridCubes = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 10,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                },
            };
            // Amount text comes from FormatCubes, and the caption below it is the same settings
            // text used for every reward line.
            gridCubes.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_CUBE, false), 0, 1, 0, 2);
            gridCubes.Children.Add(LabelFactory.CreateNamedLabel(this.FormatCubes(creditAmount), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
            gridCubes.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue152.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);
            layout.Children.Add(gridCubes);

        }

        /// <summary>
        /// Same divider and two-row pattern as AddCubesRow; the amount uses the plain integer text
        /// rather than NumberFormatter.
        /// </summary>
        private void AddQreditsRow(StackLayout layout, int qreditAmount)
        {
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

            Grid qrGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 10,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                },
            };
            // Amount, a separator string and an upper-cased settings text.
            qrGrid.Children.Add(LabelFactory.CreateNamedLabel(qreditAmount.ToString() + StringTable.GetString(5240) + SettingsStore.Instance.Value22.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
            qrGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue152.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);
            qrGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_QREDIT_SM, false), 0, 1, 0, 2);
            layout.Children.Add(qrGrid);
        }

        /// <summary>
        /// The consumable id picks both the display name (via ConsumableConverter) and the icon
        /// (via OrderIcons).
        /// </summary>
        private void AddConsumableRow(StackLayout layout, int consumableId, int qty)
        {
            layout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground2), HeightRequest = 1 });

            Grid consumableGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 10,
                ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                RowDefinitions = {
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                            new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute) },
                        },
            };

            // The quantity comes first, then a separator string and the consumable's name; for
            // example qty 3 gives "3", then the separator, then the name.
            consumableGrid.Children.Add(LabelFactory.CreateNamedLabel(qty.ToString() + StringTable.GetString(5242) + ConsumableConverter.GetName(consumableId, false), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 0);
            consumableGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue152.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 1);
            consumableGrid.Children.Add(ImageFactory.CreateImage(OrderIcons.GetOrderIcon(consumableId, false), false), 0, 1, 0, 2);
            layout.Children.Add(consumableGrid);
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Sends a social message whose kind depends on panelType. For prize panels no case matches
        /// and nothing is sent; they never show the share button anyway.
        /// </summary>
        private void Share()
        {
            switch (panelType)
            {
                // Combat OptionA shares as a medal with the stored id.
                case PanelSide.OptionA:
                    AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Medal, this.shareId);
                    break;
                // Missions share with the mission id stored by the mission constructor.
                case PanelSide.OptionE:
                    AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Mission, this.shareId);
                    break;
                // Level-up shares send no id.
                case PanelSide.OptionB:
                    AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Level);
                    break;
                // Combat OptionC shares as a rank with the stored id.
                case PanelSide.OptionC:
                    AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Rank, this.shareId);
                    break;

            }
        }

        #endregion

        #region Animations

        /// <summary>
        /// Skips an empty or null list, so missions with no stars never schedule an animation.
        /// </summary>
        private void RevealStars(List<CachedImageView> lArrayStars)
        {
            if (lArrayStars != null && lArrayStars.Count > 0)
            {
                // Defers the animation through the property notifier under a string key instead of
                // running it now, since this is called during BuildLayout, before the view is
                // shown.
                AppContext.Services.PropertyNotifier.Notify(() => this.AnimateStars(lArrayStars), StringTable.GetString(5247));
            }
        }

        /// <summary>
        /// Runs the scaled fade-in, with FadeStarsAsync passed as the fallback.
        /// </summary>
        private void AnimateStars(List<CachedImageView> lArrayStars)
        {
            SafeTaskRunner.RunSafelyWithFallback(() => this.RevealStarsAsync(lArrayStars), () => this.FadeStarsAsync(lArrayStars));
        }

        /// <summary>
        /// Timing: 500 ms lead-in, then for each star 300 ms of growth and fade-in together, 300 ms
        /// of shrinking back, and a 250 ms pause. Three stars take 500 + 3 × 850 = 3050 ms.
        /// </summary>
        private async Task RevealStarsAsync(List<CachedImageView> lArrayStars)
        {
            await Task.Delay(500);

            foreach (var icon in lArrayStars)
            {
                // Scale to 1.5 and fade to full opacity together, so each star pops as it appears.
                await Task.WhenAll(
                    icon.ScaleTo(1.5, 300, Easing.CubicInOut),
                    icon.FadeTo(1, 300));

                // Returns to normal size before the next star starts, because each star is awaited
                // in turn.
                await icon.ScaleTo(1, 300, Easing.CubicInOut);

                await Task.Delay(250);
            }
        }

        /// <summary>
        /// Plainer version of the reveal: the same 500 ms lead-in and 250 ms gaps, but opacity
        /// jumps straight to 1 with no scaling. Three stars take 500 + 3 × 250 = 1250 ms.
        /// </summary>
        private async Task FadeStarsAsync(List<CachedImageView> lArrayStars)
        {
            await Task.Delay(500);

            foreach (var icon in lArrayStars)
            {
                icon.Opacity = 1;

                await Task.Delay(250);
            }
        }

        /// <summary>
        /// Starts an endless rotation of the background image, one full turn per cycle.
        /// </summary>
        private async Task SpinAsync()
        {
            // Awaiting a short delay first makes the rest of this method run after the current
            // call has returned.
            await Task.Delay(1);

            // Must be true before the commit, because the repeat callback reads it at the end of
            // each cycle.
            this.isRotating = true;

            // Maps progress to angles from 0 to 360 degrees and passes each value to SetRotation.
            this.rotateAnimation = new Animation(this.SetRotation, 0, 360);

            // Xamarin.Forms runs this on the background image with a 16 ms frame rate and a 20000
            // ms length, turning 18 degrees per second at a constant speed. The last argument is
            // the repeat callback, so another turn starts whenever IsRotating returns true.
            this.rotateAnimation.Commit(this.gloryImage, StringTable.GetString(5249), 16, 20000, Easing.Linear, null, this.IsRotating);
        }

        /// <summary>
        /// Per-frame callback: writes the current angle straight onto the background image.
        /// </summary>
        private void SetRotation(double angle)
        {
            this.gloryImage.Rotation = angle;
        }

        /// <summary>
        /// Repeat callback for the spin; once Dispose clears the flag, the animation stops at the
        /// end of the current 20-second turn.
        /// </summary>
        private bool IsRotating()
        {
            return isRotating;
        }
        #endregion

        #region Misc

        /// <summary>
        /// Formats the amount, then adds a separator string and one upper-cased settings text for
        /// exactly 1, or a different one for every other value, 0 and negatives included. For
        /// example, 1 takes the ConfigValue162 suffix and 5 takes the Text123 suffix.
        /// </summary>
        private string FormatCubes(int cubeAmount)
        {
            if (cubeAmount == 1)
            {
                return NumberFormatter.FormatOrDefault(cubeAmount, 0, StringTable.GetString(5261)) + StringTable.GetString(5263) + SettingsStore.Instance.ConfigValue162.ToUpper();
            }

            return NumberFormatter.FormatOrDefault(cubeAmount, 0, StringTable.GetString(5261)) + StringTable.GetString(5263) + SettingsStore.Instance.Text123.ToUpper();
        }

        /// <summary>
        /// The close button's action; it only asks the navigation service to schedule a launch
        /// check.
        /// </summary>
        private void Close()
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// Stops the spin loop and drops the animation reference; it does not remove children or
        /// clear the other fields.
        /// </summary>
        public void Dispose()
        {
            // Cleared first, so the repeat callback returns false and no new turn starts after the
            // current one.
            isRotating = false;
            rotateAnimation = null;
        }

        #endregion


    }
}
