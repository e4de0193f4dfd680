/// <summary>
/// A stand-in for the resolver of the strings that this code hides. It decodes nothing: every
/// value from it is a placeholder (the number as text), so the code runs, but each hidden path,
/// pattern, format and message is a placeholder.
/// </summary>
static class StringResolver
{
	public static string Decode(int id)
	{
		return id.ToString();
	}
}
