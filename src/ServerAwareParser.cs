using System;
using SolbeTo.FTP;

/// <summary>
/// A regular expression based parser that knows the type of server it reads.
/// </summary>
abstract class ServerAwareParser : RegexListingParser, IServerTypeHandler
{
	private IDateParser _dateParser;

	protected abstract ServerType GetServerType();

	public ServerAwareParser( string expression ) : base(expression)
	{
		// Each parser gets its own FormatSettings, which copies its formats from the Unix parser's
		// date format fields.
		this._dateParser = new FormatSettings();
	}

	/// <summary>
	/// Parse every line of the listing. Lines that do not parse are left out.
	/// </summary>
	/// <param name="reader">The listing.</param>
	/// <param name="encoding">Not read here.</param>
	/// <returns>The parsed files, empty for an empty listing.</returns>
	public FtpFileInfo[] Parse( System.IO.TextReader reader, string encoding )
	{
		System.Collections.ArrayList files = new System.Collections.ArrayList();
		string line;

		while( (line = reader.ReadLine()) != null )
		{
			FtpFileInfo file = Parse(line);
			if( file != null )
				files.Add(file);
		}

		return (FtpFileInfo[])files.ToArray(typeof(FtpFileInfo));
	}

	/// <summary>
	/// Pass the server type on to the date parser. Without one, this parser's own type is passed.
	/// </summary>
	public void HandleServerType( ServerType serverType )
	{
		IServerTypeHandler handler = this._dateParser as IServerTypeHandler;
		if( handler != null )
			handler.HandleServerType(serverType != null ? serverType : GetServerType());
	}

	/// <summary>
	/// Read a listing's date text with this parser's date formats.
	/// </summary>
	protected DateTime ParseDate( string value )
	{
		return this._dateParser.ParseDate(value);
	}
}
