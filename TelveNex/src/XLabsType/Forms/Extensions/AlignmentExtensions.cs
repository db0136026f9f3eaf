/*
 * Converts a Xamarin.Forms TextAlignment into Android's text alignment and into horizontal or
 * vertical gravity flags. Each mapping handles Start, Center and End, and throws
 * InvalidOperationException naming the value for anything else.
 */
using System;
using Android.Views;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace XLabsType.Forms.Extensions
{
    public static class AlignmentExtensions
    {
        /// <summary>
        /// Uses ViewStart and ViewEnd, which follow the view's layout direction, so right-to-left
        /// layouts mirror the result.
        /// </summary>
        public static Android.Views.TextAlignment ToDroidTextAlignment(this TextAlignment alignment)
        {
            return alignment switch
            {
                TextAlignment.Center => Android.Views.TextAlignment.Center,
                TextAlignment.End => Android.Views.TextAlignment.ViewEnd,
                TextAlignment.Start => Android.Views.TextAlignment.ViewStart,
                _ => throw new InvalidOperationException(alignment.ToString())
            };
        }
        /// <summary>
        /// Unlike the text alignment, End maps to the fixed Right and Start to Left, so
        /// right-to-left layouts are not mirrored.
        /// </summary>
        public static GravityFlags ToDroidHorizontalGravity(this TextAlignment alignment)
        {
            return alignment switch
            {
                TextAlignment.Center => GravityFlags.CenterHorizontal,
                TextAlignment.End => GravityFlags.Right,
                TextAlignment.Start => GravityFlags.Left,
                _ => throw new InvalidOperationException(alignment.ToString())
            };
        }

        public static GravityFlags ToDroidVerticalGravity(this TextAlignment alignment)
        {
            return alignment switch
            {
                TextAlignment.Center => GravityFlags.CenterVertical,
                TextAlignment.End => GravityFlags.Bottom,
                TextAlignment.Start => GravityFlags.Top,
                _ => throw new InvalidOperationException(alignment.ToString())
            };
        }
    }
}
