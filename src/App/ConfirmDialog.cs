/*
 * Builds a confirmation panel: a bordered grid with a title between two dividers, and cancel and
 * confirm image buttons with captions below, centered over a background-colored layout. The
 * constructor stores the result callback before building the layout. The two button commands
 * report through that callback, passing false for cancel and true for confirm.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;
namespace App{public class ConfirmDialog:AbsoluteLayout{Action<bool>onResult;public ConfirmDialog(string title,string confirmText,string cancelText,Action<bool>resultCallback){onResult=resultCallback;InitializeLayout(title,confirmText,cancelText);}
/// <summary>
/// The grid has five columns and seven rows, and the outer ones are one unit wide, so the four
/// BoxViews spanning them draw a border. For example, the first BoxView spans columns 0 to
/// ColumnDefinitions.Count (5, exclusive) in row 0, which is the top edge. Content sits in inner
/// columns 1 to 3, where the star column pushes the cancel and confirm columns to the two sides.
/// </summary>
void InitializeLayout(string title,string confirmText,string cancelText){Grid grid;BackgroundColor=SkinColorPalette.GetSkinColor(SkinColors.Background1);grid=new Grid(){BackgroundColor=SkinColorPalette.GetSkinColor(SkinColors.Background3),RowSpacing=10,ColumnSpacing=10,ColumnDefinitions={new ColumnDefinition(){Width=new GridLength(1,GridUnitType.Absolute)},new ColumnDefinition(){Width=GridLength.Auto},new ColumnDefinition(){Width=new GridLength(1,GridUnitType.Star)},new ColumnDefinition(){Width=GridLength.Auto},new ColumnDefinition(){Width=new GridLength(1,GridUnitType.Absolute)},},RowDefinitions={new RowDefinition(){Height=new GridLength(1,GridUnitType.Absolute)},new RowDefinition(){Height=GridLength.Auto},new RowDefinition(){Height=GridLength.Auto},new RowDefinition(){Height=GridLength.Auto},new RowDefinition(){Height=GridLength.Auto},new RowDefinition(){Height=GridLength.Auto},new RowDefinition(){Height=new GridLength(1,GridUnitType.Absolute)},},};grid.Children.Add(new BoxView(){Color=SkinColorPalette.GetSkinColor(SkinColors.Primary1)},0,grid.ColumnDefinitions.Count,0,1);grid.Children.Add(new BoxView(){Color=SkinColorPalette.GetSkinColor(SkinColors.Primary1)},0,grid.ColumnDefinitions.Count,grid.RowDefinitions.Count-1,grid.RowDefinitions.Count);grid.Children.Add(new BoxView(){Color=SkinColorPalette.GetSkinColor(SkinColors.Primary1)},0,1,0,grid.RowDefinitions.Count);grid.Children.Add(new BoxView(){Color=SkinColorPalette.GetSkinColor(SkinColors.Primary1)},grid.ColumnDefinitions.Count-1,grid.ColumnDefinitions.Count,0,grid.RowDefinitions.Count);grid.Children.Add(new CachedImageView(false){ImageKind=ImageEnum.DIVIDER1,Aspect=Aspect.AspectFill},1,4,1,2);
grid.Children.Add(LabelFactory.CreateNamedLabel(title,NamedSize.Default,SkinColors.Foreground1,SkinColors.Transparent,TextAlignment.Start,TextAlignment.Start),1,4,2,3);
grid.Children.Add(new CachedImageView(false){ImageKind=ImageEnum.DIVIDER1,Aspect=Aspect.AspectFill},1,4,3,4);
ActionButton cancelButton=new ActionButton(){BordersVisible=false,OverlayColor=SkinColorPalette.GetSkinColor(SkinColors.Transparent),Content=new CachedImageView(false){ImageKind=ImageEnum.BTN_CANCEL},Padding=new Thickness(0,10,0,0),WidthRequest=50,HeightRequest=50,ClickCommand=new RelayCommand(StringTable.GetString(5947),OnCancel,null,null),};
// The two-argument Add places the button at column 1, row 4 without spanning; its caption goes in
// row 5 below it.
grid.Children.Add(cancelButton,1,4);
grid.Children.Add(LabelFactory.CreateNamedLabel(cancelText,NamedSize.Small,SkinColors.Foreground2,SkinColors.Transparent,TextAlignment.Center,TextAlignment.Start),1,5);
ActionButton confirmButton=new ActionButton(){BordersVisible=false,OverlayColor=SkinColorPalette.GetSkinColor(SkinColors.Transparent),Content=new CachedImageView(false){ImageKind=ImageEnum.BTN_CONFIRM},Padding=new Thickness(0,10,0,0),WidthRequest=50,HeightRequest=50,ClickCommand=new RelayCommand(StringTable.GetString(5936),OnConfirm,null,null),};
grid.Children.Add(confirmButton,3,4);
grid.Children.Add(LabelFactory.CreateNamedLabel(confirmText,NamedSize.Small,SkinColors.Foreground2,SkinColors.Transparent,TextAlignment.Center,TextAlignment.Start),3,5);
// Position is proportional, so (.5,.5) centers the grid; its width is 90% of this layout, while
// its height follows the grid's own content.
Children.Add(grid,new Rectangle(.5,.5,.9,AutoSize),AbsoluteLayoutFlags.PositionProportional|AbsoluteLayoutFlags.WidthProportional);}
/// <summary>
/// Nothing here removes the dialog, so every click reports again through the same callback.
/// </summary>
void OnConfirm(object parameter){onResult(true);}
void OnCancel(object parameter){onResult(false);}}}
