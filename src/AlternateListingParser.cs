using System;
using SolbeTo.FTP;

/// <summary>
/// A list parser for listings that are not UNIX style.
/// </summary>
sealed class AlternateListingParser : ServerAwareParser
{
	public AlternateListingParser() : this(null)
	{
	}

	/// <summary>
	/// The format argument is ignored, and every instance uses ListingExpression.
	/// </summary>
	public AlternateListingParser( ServerType format ) : base(ListingExpression)
	{
	}

	/// <summary>
	/// Returns null when the line does not match, and EstablishParser relies on that. The groups
	/// are date, time, directory mark, size and name.
	/// </summary>
	public override FtpFileInfo Parse( string line )
	{
		if( !Matches(line) )
			return null;

		FtpFileInfo file = new FtpFileInfo();
		file.SetRawListing(line);
		file.Timestamp = ParseDate(Parse(1) + StringResolver.Decode(-340527150) + Parse(2));

		if( Parse(3).Length > 0 )
		{
			file.Type = FtpFileInfo.DIRECTORY_TYPE;
		}
		else
		{
			file.Type = FtpFileInfo.FILE_TYPE;
			try { file.Length = Int64.Parse(Parse(4)); } catch (FormatException) { }
		}

		file.Name = Parse(5);

		return file;
	}

	protected override ServerType GetServerType()
	{
		return new ServerType(ServerType.SecondaryName);
	}

	private static readonly string AlternateExpression = StringResolver.Decode(-340527162);
	private static readonly string ListingExpression   = StringResolver.Decode(-340527124);
}
