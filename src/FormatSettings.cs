/// <summary>
/// The date formats used to read listings.
/// </summary>
sealed partial class FormatSettings : IServerTypeHandler, IDateParser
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
}
