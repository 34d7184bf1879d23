/*
 * Holds one text string, null until set, which callers read and replace freely.
 */
namespace App
{
    public class TextModel
    {
        string text;
        
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }
    }
}
