/// <summary>
/// A regular expression based parser that knows the type of server it reads.
/// </summary>
abstract partial class ServerAwareParser : RegexListingParser, IServerTypeHandler
{
	private IDateParser _dateParser;

	protected abstract ServerType GetServerType();

	public ServerAwareParser( string expression ) : base(expression)
	{
		// Each parser gets its own FormatSettings, which copies its formats from the Unix parser's
		// date format fields.
		this._dateParser = new FormatSettings();
	}
}
