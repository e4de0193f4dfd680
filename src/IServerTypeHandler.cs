/// <summary>
/// Lets a parser or format holder receive the server type it should follow.
/// </summary>
interface IServerTypeHandler
{	/// <summary>
	/// Pass the server type on to the parser.
	/// </summary>
	/// <param name="serverType"></param>
	void HandleServerType( ServerType serverType );
}
