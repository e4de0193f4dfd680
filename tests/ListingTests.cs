/*
 * Tests three parts of the FTP listing code: ParseListing returns an empty array for empty or
 * unrecognised text, FormatSettings parses dates in either format taken from a ServerType and
 * falls back to DateTime.MinValue, and FtpClient.Print writes one padded line per file.
 */
using System;
using System.IO;
using SolbeTo.FTP;
using Xunit;

public class ListingTests
{
	[Fact]
	public void ParseListingGivesAnEmptyArrayWhenNoParserTakesTheFirstLine()
	{
		Assert.Empty(FtpListingReader.ParseListing(string.Empty));
		Assert.Empty(FtpListingReader.ParseListing("no listing layout\nfits this text"));
	}

	[Fact]
	public void FormatSettingsReadsEitherFormatOfTheServerType()
	{
		FormatSettings settings = new FormatSettings();
		settings.HandleServerType(new ServerType("test", "yyyy-MM-dd HH:mm", "MMM dd yyyy", null, null, null));

		Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 0), settings.ParseDate("2024-03-05 14:07"));
		Assert.Equal(new DateTime(2023, 11, 30), settings.ParseDate("Nov 30 2023"));
		Assert.Equal(DateTime.MinValue, settings.ParseDate("not a date"));
	}

	[Fact]
	public void PrintPadsNameAndLength()
	{
		FtpFileInfo first = new FtpFileInfo();
		first.Name = "a.txt";
		first.Length = 12;
		FtpFileInfo second = new FtpFileInfo();
		second.Name = "b.bin";
		second.Length = 3456;

		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Print writes to Console, so output is captured here and restored in the finally block,
		// keeping a failing Print from redirecting later tests.
		Console.SetOut(output);
		try
		{
			FtpClient.Print(new FtpFileInfo[] { first, second });
		}
		finally
		{
			Console.SetOut(console);
		}

		// RemoveEmptyEntries drops the empty piece left after the final newline.
		string[] lines = output.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(2, lines.Length);
		// "a.txt" pads to 40 characters and "12" to 10, so the line begins with 50 fixed
		// characters; StartsWith leaves anything after them unchecked.
		Assert.StartsWith("a.txt".PadRight(40) + "12".PadLeft(10), lines[0]);
		Assert.StartsWith("b.bin".PadRight(40) + "3456".PadLeft(10), lines[1]);
	}
}
