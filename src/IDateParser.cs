using System;

/// <summary>
/// This interface should be implemented if a class reads dates out of FTP listings.
/// </summary>
interface IDateParser
{
	/// <summary>
	/// Turn the date text of a listing into a date.
	/// </summary>
	/// <param name="value">The date text.</param>
	/// <returns>The parsed date.</returns>
	DateTime ParseDate( string value );
}
