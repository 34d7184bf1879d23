/*
 * Cross-fades the backdrop by fading it out, swapping its image while hidden, then fading it back
 * in.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal partial class AnimatedGrid : Xamarin.Forms.Grid
    {
        public async System.Threading.Tasks.Task CrossFadeBackdropAsync  (ImageEnum image)
        {
            await backdrop.FadeTo(0,250);

            // The image changes only after the fade-out finishes, so the swap happens while the
            // backdrop is invisible.
            backdrop.ImageKind = image;
            await backdrop.FadeTo(1);
        }
    }
}
