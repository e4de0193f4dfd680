using System;
using System.Collections;
using System.Text.RegularExpressions;
using SolbeTo.FTP;

#region ListingParser

/// <summary>
/// A base class for FTP file listings.
/// </summary>
abstract class ListingParser
{
	public ListingParser()
	{
	}

	#region Abstract Methods
	
	/// <summary>
	/// Break a single FTP listing into an FTP file object.
	/// </summary>
	/// <param name="raw">The raw listing to be tokenized.</param>
	/// <returns>The tokenized FTP file.  If an error occurs during the tokenization, null is returned.</returns>
	public abstract FtpFileInfo Parse(string raw);

	#endregion
};

#endregion

#region RegexListingParser

/// <summary>
/// A base class for a Regular Expression based FTP list parser.
/// </summary>
abstract class RegexListingParser : ListingParser
{
	#region Constructor
	/// <summary>
	/// Initialize the regular expression that will be used to break apart an FTP file list.
	/// </summary>
	/// <param name="expression"></param>
	public RegexListingParser( string expression )
	{
		// The pattern is compiled once per parser and reused for every line passed to Matches.
		this._regex = new Regex(expression);
	}

	#endregion

	#region Protected Methods
	/// <summary>
	/// Is there a match?
	/// </summary>
	protected bool Matches( string line )
	{
		// Only the latest match is kept, so Parse(int) reads groups of the most recent line only.
		// Finish reading one line's groups before matching the next.
		this._match = this._regex.Match(line);

		return _match.Success;
	}

	/// <summary>
	/// Return the n'th group of the current match.
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	protected string Parse( int index )
	{
		// Call only after Matches. A group that took no part in the match yields an empty string.
		return this._match.Groups[index].ToString();
	}

	#endregion

	#region Private Fields

	/// <summary>
	/// Regular expression.
	/// </summary>
	private Regex _regex;

	/// <summary>
	/// Match object.
	/// </summary>
	private Match _match;

	#endregion
}
#endregion

#region ServerType

/// <summary>
/// Describes the kind of server a listing comes from.
/// </summary>
sealed class ServerType
{
	public static readonly string DefaultName;
	public static readonly string SecondaryName;
	public static readonly string TertiaryName;
	public static readonly string QuaternaryName;
	public static readonly string QuinaryName;
	public static readonly string SenaryName;

	#region Constructor

	public ServerType( String name )
	{
		this._name = name;
	}

	/// <summary>
	/// Relies on DefaultName, which the static constructor sets before any instance is built.
	/// </summary>
	public ServerType( ) : this(DefaultName)
	{ 
	}

	public ServerType( String name, String label, String variant, String platform, String flavor, String suffix ) : this(name)
	{
		this._label    = label;
		this._variant  = variant;
		this._platform = platform;
		this._flavor   = flavor;
		this._suffix   = suffix;
	}

	/// <summary>
	/// The six names are filled in before _knownTypes is created.
	/// </summary>
	static ServerType()
	{
		DefaultName    = StringResolver.Decode(-340527555);
		SecondaryName  = StringResolver.Decode(-340527562);
		TertiaryName   = StringResolver.Decode(-340527584);
		QuaternaryName = StringResolver.Decode(-340528674);
		QuinaryName    = StringResolver.Decode(-340528693);
		SenaryName     = StringResolver.Decode(-340528698);
		_knownTypes    = new SortedList();
	}

	#endregion

	#region Public Methods

	public String GetName()
	{
		return this._name;
	}

	public String GetLabel()
	{
		return this._label;
	}

	public String GetVariant()
	{
		return this._variant;
	}

	public String GetSuffix()
	{
		return this._suffix;
	}

	public String GetFlavor()
	{
		return this._flavor;
	}

	public String GetPlatform()
	{
		return this._platform;
	}

	public void SetLabel( String to )
	{
		this._label = to;
	}

	public void SetVariant( String to )
	{
		this._variant = to;
	}

	public void SetSuffix( String to )
	{
		this._suffix = to;
	}

	public void SetFlavor( String to )
	{
		this._flavor = to;
	}

	public void SetPlatform( String to )
	{
		this._platform = to;
	}

	public static DateTimeOffset GetTimestamp( String name )
	{
		return DateTimeOffset.Now;
	}

	public static String FindType( String name )
	{
		return null;
	}

	/// <summary>
	/// Returns the sorted list's live key collection, ordered by key.
	/// </summary>
	public static ICollection GetKnownKeys()
	{
		return _knownTypes.Keys;
	}

	#endregion

	private readonly string _name;
	private string _label;
	private string _variant;
	private string _platform;
	private string _flavor;
	private string _suffix;

	private static IDictionary _knownTypes;
}

#endregion
