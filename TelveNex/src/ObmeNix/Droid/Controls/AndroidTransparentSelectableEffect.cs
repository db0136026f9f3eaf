/*
 * Gives the attached native control the current theme's selectable-item background drawable. Any
 * exception during lookup or assignment is swallowed, which leaves the control's background
 * unchanged.
 */
using System;
using Android.App;
using Android.Util;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: ResolutionGroupName("ObmeNix")]
[assembly: ExportEffect(typeof(ObmeNix.Droid.Controls.AndroidTransparentSelectableEffect), "TransparentSelectableEffect")]

namespace ObmeNix.Droid.Controls
{
	public class AndroidTransparentSelectableEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			try
			{
				var resolvedAttribute = new TypedValue();
				// Resolves against the application context's theme, not the hosting activity's
				// theme.
				global::Android.App.Application.Context.Theme.ResolveAttribute(global::Android.Resource.Attribute.SelectableItemBackground, resolvedAttribute, true);

				Control.SetBackgroundResource(resolvedAttribute.ResourceId);
			}
			catch (Exception) { }
		}

		protected override void OnDetached()
		{
		}
	}

}
