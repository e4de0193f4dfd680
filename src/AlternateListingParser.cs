/// <summary>
/// A list parser for listings that are not UNIX style.
/// </summary>
sealed partial class AlternateListingParser : ServerAwareParser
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

	private static readonly string AlternateExpression = StringResolver.Decode(-340527162);
	private static readonly string ListingExpression   = StringResolver.Decode(-340527124);
}
