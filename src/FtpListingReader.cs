using SolbeTo.FTP;

/// <summary>
/// An FTP list parser which tries the various forms of output that we know about.
/// </summary>
sealed class FtpListingReader
{
	/// <summary>
	/// Parse what we are given, if we can.
	/// </summary>
	/// <param name="listing"></param>
	/// <returns></returns>
	public static FtpFileInfo[] ParseListing( string listing )
	{
		// Only the first line picks the parser. Later lines in another layout are still read by
		// that parser.
		System.IO.TextReader reader  = new System.IO.StringReader(listing);
		
		// 
		// We only read the first line of our list and use that to pick the parser
		// for the whole listing.
		//
		ServerAwareParser parser = FtpListingReader.EstablishParser(reader.ReadLine());
		// A fresh reader starts over, so the first line, already consumed above, is parsed too.
		if( parser != null ) 
			return parser.Parse(new System.IO.StringReader(listing),StringResolver.Decode(-340527184));

		// An empty listing, or a first line neither parser accepts, gives an empty array rather
		// than null.
		return new FtpFileInfo[0];
	}

	/// <summary>
	/// Pick a parser that can read the first line of the listing.
	/// </summary>
	/// <param name="first"></param>
	/// <returns></returns>
	private static ServerAwareParser EstablishParser( string first ) 
	{
		if( first != null ) 
		{
			// The Unix layout is tried first. The alternate parser is used only when it rejects
			// the line.
			UnixListingParser unixLister = new UnixListingParser();
			FtpFileInfo file = unixLister.Parse(first);
			if( file != null ) 
				return  unixLister;

			AlternateListingParser unknownLister = new AlternateListingParser();
			file = unknownLister.Parse(first);
			if( file != null ) 
				return unknownLister;
		}

		return null;
	}

}
