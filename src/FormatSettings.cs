using System;
using System.Globalization;

/// <summary>
/// The date formats used to read listings.
/// </summary>
sealed class FormatSettings : IServerTypeHandler, IDateParser
{
	private string _firstFormat;
	private string _secondFormat;

	public FormatSettings()
	{
		SetFirstFormat(FirstFormat);
		SetSecondFormat(SecondFormat);
	}

	/// <summary>
	/// These read UnixListingParser's static fields, which that class initializes on first access.
	/// </summary>
	public static readonly string FirstFormat  = UnixListingParser.FirstDateFormat;
	public static readonly string SecondFormat = UnixListingParser.SecondDateFormat;

	public void SetFirstFormat( string format )
	{
		this._firstFormat = format;
	}

	public void SetSecondFormat( string format )
	{
		this._secondFormat = format;
	}

	/// <summary>
	/// The type's label becomes the first format and its variant the second. A null one leaves
	/// its format as it was.
	/// </summary>
	public void HandleServerType( ServerType serverType )
	{
		if( serverType.GetLabel() != null )
			SetFirstFormat(serverType.GetLabel());

		if( serverType.GetVariant() != null )
			SetSecondFormat(serverType.GetVariant());
	}

	/// <summary>
	/// Tries the first format, then the second. DateTime.MinValue when neither fits.
	/// </summary>
	public DateTime ParseDate( string value )
	{
		DateTime parsedTime;

		if( !DateTime.TryParseExact(value,this._firstFormat,CultureInfo.InvariantCulture,DateTimeStyles.AllowWhiteSpaces, out parsedTime) )
		{
			DateTime.TryParseExact(value,this._secondFormat,CultureInfo.InvariantCulture,DateTimeStyles.AllowWhiteSpaces, out parsedTime);
		}

		return parsedTime;
	}
}
