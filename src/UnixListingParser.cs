using System;
using System.Text.RegularExpressions;
using SolbeTo.FTP;

/// <summary>
/// An implementation of the list parser to handle UNIX style parsing.
/// </summary>
sealed class UnixListingParser : ServerAwareParser
{
	#region Constructor / Destructor
	/// <summary>
	/// Simple default constructor.
	/// </summary>
	public UnixListingParser() : this(null)
	{
	}

	/// <summary>
	/// A format matcher could be provided to amend how we parse things, but we really should just live with the posix-style, as
	/// this is a network stream!
	/// </summary>
	/// <param name="format"></param>
	public UnixListingParser( ServerType format ) : base(FTP_CONTROL_EXPRESSION)
	{
	}


	#endregion

	#region Data
	private static readonly string AlternateExpression		= StringResolver.Decode(-340527250);
	internal static readonly string FirstDateFormat			= StringResolver.Decode(-340527286);
	internal static readonly string SecondDateFormat		= StringResolver.Decode(-340527306);
	internal static readonly string UnixSystemName			= StringResolver.Decode(-340527400);
	#endregion

	/// <summary>
	/// Server type of UNIX style listings.
	/// </summary>
	public static readonly ServerType UnixServerType = new ServerType(ServerType.DefaultName, UnixSystemName, null, null, null, null);

	/// <summary>
	/// List parsing information.
	/// </summary>
	private static readonly string FTP_CONTROL_EXPRESSION	= StringResolver.Decode(-340527423);


	/// <summary>
	/// Returns null when the line does not match, and EstablishParser relies on that to reject this
	/// parser. The group numbers below depend on the exact group layout of FTP_CONTROL_EXPRESSION.
	/// </summary>
	public override FtpFileInfo Parse( string line )
	{
		FtpFileInfo file = new FtpFileInfo();
		file.SetRawListing(line);

		bool isDevice = false;

		if ( Matches(line) ) 
		{
			String permissions		= Parse(1);
			String hardLinkCount	= Parse(15);
			String owner			= Parse(16);
			String group			= Parse(17);
			String size				= Parse(18);

			// The date comes from two groups joined by a separator. Its whitespace is collapsed
			// before parsing.
			String datestr			= Parse(19) + StringResolver.Decode(-340527150) + Parse(20);
			String name				= Parse(21);
			String endtoken			= Parse(22);


			//
			// We try two date formats in turn.
			//
			DateTime parsedTime;

			// A fixed culture keeps month-name parsing independent of the current thread's
			// regional settings.
			System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(StringResolver.Decode(-340527188));
			// If both formats fail, TryParseExact leaves parsedTime at DateTime.MinValue, and that
			// value replaces the constructor's default of the creation time.
			if( !DateTime.TryParseExact(CompactWhitespaces(datestr),StringResolver.Decode(-340527272),cultureInfo,System.Globalization.DateTimeStyles.AllowWhiteSpaces, out parsedTime) )
			{
				if( !DateTime.TryParseExact(CompactWhitespaces(datestr),StringResolver.Decode(-340527286),cultureInfo,System.Globalization.DateTimeStyles.AllowWhiteSpaces, out parsedTime) )
				{
					/// Well, we tried.
				}
			}


			file.Timestamp = parsedTime;

			switch (permissions[0])
			{
				case 'd':
					file.Type = FtpFileInfo.DIRECTORY_TYPE;
					break;

				case 'l':
					file.Type = FtpFileInfo.SYMBOLIC_LINK_TYPE;
					break;

				case 'b': 
				case 'c':
					// (c) is a character device.
					// (b) is a block device.

					file.Type = FtpFileInfo.DEVICE_TYPE;
					isDevice = true;
					break;

				case '-': 
				case 'f':
					// (-) is a normal file.
					// (f) seems to be a file on the AS/400.
					//

					file.Type = FtpFileInfo.FILE_TYPE;
					break;

				default:
					file.Type = FtpFileInfo.UNKNOWN_TYPE;
					break;
			}

			// i walks user, group and world (0 to 2). j starts at 4 and steps by 4, so the read,
			// write and execute flags come from groups 4-6, 8-10 and 12-14.
			for (int i = 0, j = 4; i < 3; i++, j += 4)
			{
				file.SetPermission(i, FtpFileInfo.READ_PERMISSION,  !Parse(j).Equals(StringResolver.Decode(-340527235)));
				file.SetPermission(i, FtpFileInfo.WRITE_PERMISSION, !Parse(j+1).Equals(StringResolver.Decode(-340527235)));
				
				// In Linux where the sticky bit is set uppercase T will appear in result
				// meaning that neither execute or nonexecute to avoid an exception we set as false
				string executeString = Parse(j+2);

				// An uppercase letter in the execute slot counts as not executable.
				if( !executeString.Equals(StringResolver.Decode(-340527235)) && !char.IsUpper(executeString[0]) )
				{
					file.SetPermission(i, FtpFileInfo.EXECUTE_PERMISSION, true);
				}
				else
				{	
					file.SetPermission(i, FtpFileInfo.EXECUTE_PERMISSION, false);
				}
				
			}

			// Skipped for device entries. A non-numeric count is ignored and leaves the default of
			// 0.
			if( !isDevice )
			{
				
				try 
				{ 
					file.SetHardLinkCount( Int32.Parse(hardLinkCount) ); 
				} 
				catch (FormatException) 
				{
					/// RFC 959 only mentions this for directories, but we
					/// catch this for anything that's not a normal file.
					/// Maybe not a normal file, but a link or a directory.
				}
			}

			file.Owner  = owner;
			file.Group  = group;

			// Possible to run into exception here - !!!
			try { file.Length = Int64.Parse(size); } catch (FormatException) { }

			if ( endtoken == null )
			{
				// No ending token, just the name.
				file.Name = name;
			}
			else
			{
				// The end token is joined to the name before any link target is split off.
				name += endtoken;

				if ( file.Type == FtpFileInfo.SYMBOLIC_LINK_TYPE )
				{
					//
					// A symbolic link: split the link target off the name.
					//
					int linkIndex = name.IndexOf(StringResolver.Decode(-340527243));
					// Without the separator, the whole text stays the name and no link target is
					// set.
					if( linkIndex == -1 )
					{
						file.Name = name;
					}
					else
					{
						file.Name = name.Substring(0, linkIndex);
						// The link target starts four characters past the separator's start.
						file.SetLink(name.Substring(linkIndex+4));
					}

				}
				else
				{
					file.Name = name;
				}

			}

			return file;
		} 

		return null;
	}

	/// <summary>
	/// Compact the whitespaces in the given string.
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private string CompactWhitespaces( string value )
	{
		// Collapses each run of spaces to one space. A leading run leaves one leading space, and
		// trailing spaces are dropped. Only ' ' counts, so tabs pass through. Example: "a  b   c "
		// becomes "a b c".
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		int spaceCount = 0;
		
		foreach( char c in value )
			if( c.Equals(' ') )
				spaceCount++;
			else
			{
				if( spaceCount > 0 )
					stringBuilder.Append( ' ' );
				
				spaceCount = 0;

				stringBuilder.Append( c );
			}

		return stringBuilder.ToString();
	}

	protected override ServerType GetServerType()
	{
		// A new object is built on every call, so setter changes made to one result are not seen
		// in the next.
		return new ServerType(ServerType.DefaultName, FirstDateFormat, null, null, null, null);
	}
}
