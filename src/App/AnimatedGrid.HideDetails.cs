/*
 * Erases the error text in bodyLabel from the end over about two seconds, steered by the shared
 * pageCount field; if pageCount is 1 or less on entry, the loop is skipped and the text is cleared
 * at once.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

using Enums = Zennorio.Client.Enums;

namespace App
{
    internal partial class AnimatedGrid : Grid
    {
        public async Task HideDetails()
        {
            try
            {
                int length = lastError.Length;
                DateTime DAT = DateTime.UtcNow;
                while (pageCount > 1)
                {
                    // Shrinks linearly over two seconds: with 100 characters, after 1 second
                    // pageCount is 100 - 50 = 50.
                    pageCount = length - (int)(length * ((DateTime.UtcNow - DAT).TotalSeconds / 2));
                    if (pageCount < 0) { pageCount = 0; }
                    bodyLabel.Text = lastError.Substring(0, pageCount);
                    if (Device.RuntimePlatform != Device.Android)
                    {
                        await bodyScroll.ScrollToAsync(bodyLabel, ScrollToPosition.End, false);
                    }
                    await Task.Delay(5);
                }
                bodyLabel.Text = string.Empty;
            }
            catch (Exception ex)
            {
                // On any failure the exception is traced and the label is still cleared.
                TraceWriter.WriteTrace(Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(30997) + ex.Message);
                bodyLabel.Text = string.Empty;
            }
        }
    }
}
