/*
 * Shows one large label per list row, centered both ways, with its text taken from the bound
 * LinkItem's Display value.
 */
namespace App
{
    using Xamarin.Forms;
    
    internal class CenteredLabelCell : ViewCell
    {
        private Label label = new Label();
        
        public CenteredLabelCell()
        {
            this.label = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // These override the Start alignments passed to the factory, so the text is centered
            // both ways.
            this.label.VerticalTextAlignment = TextAlignment.Center;
            this.label.HorizontalTextAlignment = TextAlignment.Center;
            this.View = this.label;
        }
      
        protected override void OnBindingContextChanged()
        {
            LinkItem viewCellModel = null;
            
            base.OnBindingContextChanged();
            viewCellModel = this.BindingContext as LinkItem;
            // Any other context, including null, leaves the label's current text unchanged.
            if (viewCellModel != null)
            {
                this.label.Text = viewCellModel.Display;
            }
        }
    }
}
