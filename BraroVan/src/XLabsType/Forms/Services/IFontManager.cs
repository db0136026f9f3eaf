using System.Collections.Generic;

using Xamarin.Forms;

namespace XLabsType.Forms.Services
{
	/// <summary>
	/// The FontManager Interface.
	/// </summary>
	public interface IFontManager
	{
		/// <summary>
		/// Gets the available fonts.
		/// </summary>
		/// <value>
		/// The available fonts.
		/// </value>
		IEnumerable<string> AvailableFonts { get; }

		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <param name="font">
		/// The font.
		/// </param>
		/// <returns>
		/// The <see cref="double"/>.
		/// </returns>
		double GetHeight(Font font);

		/// <summary>
		/// Find's the closest font.
		/// </summary>
		/// <param name="name">
		/// The name.
		/// </param>
		/// <param name="desiredHeight">
		/// Height of the desired.
		/// </param>
		/// <returns>Font that closest matches the passed parameters.</returns>
		Font FindClosest(string name, double desiredHeight);
	}
}
