using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace SolbeTo.FTP
{
	/// <summary>
	/// An FTP client class.
	/// Includes uploads, downloads, recursive up/downloads of directories.
	/// Also includes commands to list, create remote directories.
	///
	/// All the methods are synchronous.
	/// </summary>
	public class FtpClient
	{
		public enum ConnectionMode { ASCII, BINARY };

		public const int FTP_DEFAULT_PORT = 21;

		/// <summary>
		/// Holds only the most recent request. Each operation replaces it, and Disconnect aborts
		/// only that one.
		/// </summary>
		private FtpWebRequest _request;

		private String _host 			= string.Empty;
		private String _username 		= string.Empty;
		private String _password 		= string.Empty;
		private int    _port		        = FTP_DEFAULT_PORT;

		/// <summary>
		/// BINARY maps to UseBinary true in CreateFtpWebRequest.
		/// </summary>
		private ConnectionMode _connectionMode 	= ConnectionMode.BINARY;
		private bool _connected;

		/// <summary>
		/// Prefixed to every relative path by SetPathIntoURIOrFull. When empty, paths go straight
		/// after the host.
		/// </summary>
		private string _currentDirectory = string.Empty;
		private bool _useSSL;
		private bool _listOnConnect;

		/// <summary>
		/// Create a default FTP client wrapper.
		/// </summary>
		public FtpClient() { }

		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}

		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		public bool Connected
		{
			get { return _connected; }
		}

		private bool listOnConnect () 
		{
			return _listOnConnect;
		}

		private void listOnConnect (bool value) 
		{
			_listOnConnect = value;
		}

		public bool EnableSsl
		{
			get { return _useSSL; }
			set { _useSSL = value; }
		}

		public string Host
		{
			get { return _host; }
		}
 
		public int Port
		{
			get { return _port; }
		}

		public string CurrentDirectory
		{
			get { return _currentDirectory; }
		}
        
		//all connect options must explicitly give a directory to connect to, to prevent errors (if a formerly used directory is assumed)
		public void Connect(string host){Connect(host, FTP_DEFAULT_PORT, string.Empty);}
		public void Connect(string host, string path){Connect(host, FTP_DEFAULT_PORT, path);}
		public void Connect(string host,      int port){Connect(host,   port,    string.Empty);}
        
		/// <summary>
		/// Adds the scheme prefix if missing. A separator after the prefix splits a directory off
		/// the host. That directory is kept only when none is current yet.
		/// </summary>
		public void Connect(string host, int port, string path)
		{
			ExpirationWarning();

			if( !host.StartsWith(StringResolver.Decode(-340527919)) )
			{
				host = StringResolver.Decode(-340527919) + host;
			}

			if( host.IndexOf( StringResolver.Decode(-340527924), StringResolver.Decode(-340527919).Length ) > -1 )
			{
				if( _currentDirectory.Length == 0 )
				{
					_currentDirectory = host.Substring( host.IndexOf( StringResolver.Decode(-340527924), StringResolver.Decode(-340527919).Length ));
				}

				host = host.Substring(0, host.IndexOf( StringResolver.Decode(-340527924), StringResolver.Decode(-340527919).Length ));
			}

			_host = host;
			_port = port;

			// The path argument is resolved against whatever directory is current here, including
			// one split off the host above.
			this._currentDirectory = SetPathIntoURIOrFull(path);
			InitializeConnection();

			// Set only after InitializeConnection returns. A thrown WebException leaves Connected
			// unchanged.
			_connected = true;
		}
		static bool expirationWarningGiven;
		/// <summary>
		/// Shows the message at most once per process, and only when the assembly file was last
		/// written more than 45 days ago.
		/// </summary>
		static void ExpirationWarning()
		{
			DateTime assemblyBuildDate = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).LastWriteTime;

			if( !expirationWarningGiven )
			{
				DateTime now = DateTime.Now;
				// Example: a file written 50 days ago gives now minus 45 days later than the write
				// time, so the warning fires.
				if( now.AddDays(-45).CompareTo(assemblyBuildDate) > 0 )
				{
					string msg = StringResolver.Decode(-340527651);
					try 
					{ 
						Console.WriteLine(StringResolver.Decode(-340527763));
						// If the plain message box throws, it is shown again with
						// ServiceNotification.
						System.Windows.Forms.MessageBox.Show(msg,StringResolver.Decode(-340527819));
					}
					catch( Exception ) 
					{ 
						// Possibly thrown for services.
						System.Windows.Forms.MessageBox.Show(msg,StringResolver.Decode(-340527819),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxDefaultButton.Button1,System.Windows.Forms.MessageBoxOptions.ServiceNotification);
					}

					expirationWarningGiven = true;
				}
			}
		}

		/// <summary>
		/// 
		/// Connecting to a specific directory on the remote server
		/// 
		/// It would be nice to connect to a specific directory out the gate rather than just connect to let it fall to the FTP server's root directory,
		/// and the path the user specifies for the directory.
		/// 
		/// RFC 959, provides "CWD" under "3.1.1.   WORKING DIRECTORY" and "NLST" under "4. FILE TRANSFER FUNCTIONS"
		/// 
		/// </summary>
		/// <returns>Always true.</returns>
		private bool InitializeConnection()
		{
			// Lists the current directory to confirm it exists. The text between the first pair of
			// double quotes (byte 34) in the status line becomes the current directory. Example: a
			// status of x "/a/b" y gives /a/b. Without a quote the requested directory stays.
			this._request = CreateFtpWebRequest(this._currentDirectory);
			this._request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

			FtpWebResponse fwr = null;
			try 
			{
				fwr = (FtpWebResponse)this._request.GetResponse();
				String response = fwr.StatusDescription;
				String[] parts = response.Split(System.Text.Encoding.ASCII.GetChars( new byte[] { 34 } ));
				if( parts.Length > 1 )
					this._currentDirectory = parts[1];
			} 
			catch (WebException e)
			{
				// ProcessWebException always throws, so the true return is reached only on
				// success.
				this.ProcessWebException( e, out fwr );
			}
			finally 
			{
				this.HandleWebStream( fwr );
			}

			return true;
		}

		public void Disconnect()
		{
			if( _request != null )
			{
				_request.Abort();
				_request = null;
			}

			this._connected = false;
		}

		public ConnectionMode Mode
		{
			get { return _connectionMode; }
			set { _connectionMode = value; }
		}

		/// <summary>
		/// Creates the remote folder if missing and enters it. Uploads subfolders first, then
		/// files, then steps back up, so the caller ends in the directory it started in.
		/// </summary>
		public void UploadDirectory(string sourceDir, string destinationDir, bool recursive)
		{
			String remoteDirName  = SetPathIntoURIOrFull(destinationDir);
			if( !IsDirectory(remoteDirName) ) 
			{
				CreateDirectory(remoteDirName);
			}

			ChangeDirectory(remoteDirName);


			if (recursive)
			{
				String[] dirs = Directory.GetDirectories(sourceDir);
				foreach (String dir in dirs)
				{
					// Passing only the folder name nests the recursion under the remote directory
					// just entered.
					UploadDirectory(dir,Path.GetFileName(dir),recursive);
				}
			}

			{
				String[] files = Directory.GetFiles(sourceDir);
				foreach (String file in files)
				{
					Upload(file, Path.GetFileName(file));
				}
				ChangeDirectory(StringResolver.Decode(-340527874));//back up after you are done so you don't explicitly give directory for the file to be uploaded to.
			}

		}

		public void Upload(String localSource, String remoteDestination)
		{
			FileInfo fileInformation = new FileInfo(localSource);

			if ( ( fileInformation.Attributes & FileAttributes.Directory ) == FileAttributes.Directory )
			{
				UploadDirectory(localSource, remoteDestination,true);
				return;
			}

			String remoteResource = SetPathIntoURIOrFull(remoteDestination);

			_request 		= CreateFtpWebRequest(remoteResource);
			_request.Method = WebRequestMethods.Ftp.UploadFile;

			// The whole file is buffered in memory so ContentLength can be set before the request
			// stream opens. Memory use equals the file size.
			MemoryStream inputStream = new MemoryStream();
			Stream fileStream = new FileInfo(localSource).OpenRead();

			// Only the bytes actually read are copied, so any buffer size works.
			byte[] buffer = new byte[12040];
			int read      = 0;

			while( (read = fileStream.Read(buffer, 0, buffer.Length)) > 0 )
			{
				inputStream.Write(buffer, 0, read);
			}
			fileStream.Close();

			_request.ContentLength = inputStream.Length;

			Stream outputStream = _request.GetRequestStream();
			inputStream.WriteTo(outputStream);
			outputStream.Close();

			// GetResponse completes the transfer and reports server errors as WebException.
			FtpWebResponse resp = (FtpWebResponse) _request.GetResponse();
			resp.Close();
		}

		public void Download(String remoteSource, String localDestination) 
		{
			// IsDirectory lists the current or parent folder to decide whether the name is a
			// folder.
			if (IsDirectory(remoteSource))
			{
				DownloadDirectory(remoteSource,localDestination,true);
				return;
			}

			//remote source will be path appended with host
			String remoteResource = SetPathIntoURIOrFull(remoteSource);

			_request 		= CreateFtpWebRequest(remoteResource);
			_request.Method 	= WebRequestMethods.Ftp.DownloadFile;

			//typically passed to method, tell the FTP program just what the local file should be called.
			Stream fileStream = File.Create(localDestination);
			try 
			{
				// The local file already exists, created or truncated, before the request is answered.
				// If the response fails, it stays empty.
				FtpWebResponse resp = (FtpWebResponse) _request.GetResponse();
				Stream inputStream = resp.GetResponseStream();

				byte[] buffer = new byte[12040];
				int read;
				while( (read = inputStream.Read(buffer, 0, buffer.Length)) > 0 )
				{
					fileStream.Write(buffer, 0, read);
				}

				inputStream.Close();
				HandleWebStream(resp);
			} 
			finally 
			{
				fileStream.Close();
			}
		}

		/// <summary>
		/// Enters the remote folder, downloads plain files, recurses into subfolders, then goes up
		/// one level. Links, devices and unknown entries are not acted on.
		/// </summary>
		public void DownloadDirectory(string sourceRemoteDir, string destinationLocalDir, bool recursive)
		{
			//create a localDirectory if one does not exist
			FileInfo fileInformation = new FileInfo(destinationLocalDir);
			if( !fileInformation.Exists ) 
			{
				System.IO.Directory.CreateDirectory(destinationLocalDir);
			}

			ChangeDirectory(sourceRemoteDir);
			FtpFileInfo[] files = ListCurrentDirectory();

			foreach (FtpFileInfo file in files)
			{
				if (file.IsFile())
				{
					String localPath = Path.Combine(destinationLocalDir, file.Name);
					// Server-supplied names may hold relative segments. An entry whose combined
					// path falls outside destinationLocalDir is skipped.
					if (IsInsideFolder(destinationLocalDir, localPath))
					{
						Download(file.Name, localPath);
					}
				}          
				if (file.IsDirectory() && !StringResolver.Decode(-340527969).Equals(file.Name) && !StringResolver.Decode(-340527874).Equals(file.Name) )
				{
					if (recursive)
					{
						String localPath = Path.Combine(destinationLocalDir, file.Name);
						if (IsInsideFolder(destinationLocalDir, localPath))
						{
							DownloadDirectory(file.Name, localPath, recursive);
						}
					}
				}
			}
			ChangeDirectoryUp();
		}

		private static bool IsInsideFolder(string baseDir, string candidate)
		{
			string basePath = Path.GetFullPath(baseDir);
			// The trailing separator stops a sibling with a longer name from matching. For
			// example, base C:\a is tested as C:\a\, so C:\ab\x is rejected. Case is ignored.
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				basePath += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath(candidate);
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A folder is removed together with its contents through DeleteDirectory.
		/// </summary>
		public void Delete(string fileName)
		{
			String resource = this.SetPathIntoURIOrFull(fileName);

			if (IsDirectory(fileName))
			{
				DeleteDirectory(fileName,true);
				return;
			}
            
			_request 		= CreateFtpWebRequest(resource);
			_request.Method 	= WebRequestMethods.Ftp.DeleteFile;

			FtpWebResponse resp = (FtpWebResponse) _request.GetResponse();
			resp.Close();
		}

		public void Rename(string oldName, string newName)
		{
			String uri = this.SetPathIntoURIOrFull(oldName);

			_request             	= CreateFtpWebRequest(uri);
			_request.Method      	= WebRequestMethods.Ftp.Rename;
			// RenameTo is sent as given, not resolved against the current directory.
			_request.RenameTo = newName;

			FtpWebResponse resp = (FtpWebResponse) _request.GetResponse();
			resp.Close();
		}

		/// <summary>
		/// With recursive set, the folder is emptied from inside. The client then steps up and
		/// removes it with a non-recursive call, so emptying always finishes before the remove
		/// request.
		/// </summary>
		public void DeleteDirectory(string dirName, bool recursive)
		{
			//if directory is not empty (there are files or directories in it)
			if (recursive)
			{
				ChangeDirectory(dirName);
				FtpFileInfo[] files = ListCurrentDirectory();

				foreach (FtpFileInfo file in files)
				{
					if(file.IsFile()) Delete(file.Name);

					//exclude parent and current directory commands in this loop otherwise we will be recursing for a while.
					if( file.IsDirectory() && !StringResolver.Decode(-340527969).Equals(file.Name) && !StringResolver.Decode(-340527874).Equals(file.Name) )
					{
						DeleteDirectory(file.Name,recursive);
					}
				}

				// Steps up first so dirName resolves against the parent again.
				ChangeDirectoryUp();
				DeleteDirectory(dirName,false);      
				return;
			}

			//build the string for removing the directory.
			String uri = SetPathIntoURIOrFull(dirName);

			_request 		= CreateFtpWebRequest(uri);
			_request.Method 	= WebRequestMethods.Ftp.RemoveDirectory;

			FtpWebResponse resp = null;
			try 
			{
				resp = (FtpWebResponse)_request.GetResponse();
			} 
			catch (WebException e) 
			{
				this.ProcessWebException( e, out resp );
			} 
			finally 
			{
				// The finally block closes the error response even when ProcessWebException
				// throws.
				this.HandleWebStream( resp );			
			}
		}

		/// <summary>
		/// Never returns normally. An FTP response is rethrown as a new WebException carrying the
		/// server status text, with the original as inner exception. resp is assigned before the
		/// throw, so a caller's finally block can close it.
		/// </summary>
		private void ProcessWebException( WebException we, out FtpWebResponse resp )
		{
			if( we.Response is FtpWebResponse )
			{
				resp = (FtpWebResponse) we.Response;
					
				if( resp.StatusDescription != null )
				{
					throw new WebException(resp.StatusDescription,we,we.Status,resp);
				}
				else if( we.Message != null )
				{
					throw new WebException(we.Message,we,we.Status,resp);
				}

				throw new WebException(StringResolver.Decode(-340527959),we,we.Status,resp);
			}
			else 
			{
				throw we;
			}
		}
        
		/// <summary>
		/// 
		/// Create a directory on the FTP server
		/// 
		/// </summary>
		/// <param name="dirName">Name of the directory to be created.</param>
		/// <returns>we should have a response back that indicates whether the create directory was successful.</returns>
		public bool CreateDirectory(string dirName)
		{
			// After the create, the current directory is listed again to re-check it and refresh
			// it from the reply.
			string resource = this.SetPathIntoURIOrFull(dirName);

			this._request 			= CreateFtpWebRequest(resource);
			this._request.Method 	= WebRequestMethods.Ftp.MakeDirectory;

			FtpWebResponse resp = null;
			try 
			{
				resp = (FtpWebResponse)this._request.GetResponse();
			} 
			catch (WebException e) 
			{
				this.ProcessWebException( e, out resp );
			} 
			finally 
			{
				this.HandleWebStream( resp );			
			}

			//make sure that the FTP session is still in a valid working directory after the create.
			InitializeConnection();
			return true;
		}

		/// <summary>
		/// Free any used resources from the request.
		/// </summary>
		/// <param name="resp"></param>
		private void HandleWebStream( FtpWebResponse resp )
		{
			if( resp != null )
				resp.Close();
		}
        
		public string[] ListDirectoryNames(string dirName)
		{
			String uri = this.SetPathIntoURIOrFull(dirName);

			this._request 			  = CreateFtpWebRequest(uri);
			this._request.Method 	  = WebRequestMethods.Ftp.ListDirectory;
			// Credentials are set here even when the user name is empty. CreateFtpWebRequest skips
			// an empty name.
			this._request.Credentials = new NetworkCredential(_username, _password);

			FtpWebResponse resp = (FtpWebResponse)_request.GetResponse();
			StreamReader sr = new StreamReader(resp.GetResponseStream());

			string listString 	  = sr.ReadToEnd();
			// Accepts any line-ending style and drops blank lines, so an empty listing gives an
			// empty array.
			string[] directories 	  = listString.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

			resp.Close();

			return directories;
		}
        
		public string[] ListCurrentDirectoryNames()
		{
			return ListDirectoryNames(StringResolver.Decode(-340527969));
		}

		public void ChangeDirectory(string dirName)
		{
			// The new directory is resolved against the old one, then confirmed by a listing,
			// which may replace it with the server's quoted path.
			this._currentDirectory = SetPathIntoURIOrFull(dirName);
			InitializeConnection();
		}

		public void ChangeDirectoryUp()
		{
			ChangeDirectory(StringResolver.Decode(-340527874));
		}

		/// <summary>
		/// Returns -1 when the name is not in the current listing. When SIZE fails with a
		/// WebException, it returns 0 for a directory and -1 otherwise. Other exceptions propagate.
		/// </summary>
		public long FileSize(string filename)
		{
			if (!FileExists(filename)) return -1;

			String uri = this.SetPathIntoURIOrFull(filename);

			FtpWebRequest request    = CreateFtpWebRequest(uri);
			request.Method 		 = WebRequestMethods.Ftp.GetFileSize;

			long length = -1;
			try 
			{
				length = FileLength(request);
			} 
			catch (Exception e) 
			{
				// If the filename is actually a directory, return a length of 0.
				if( e is WebException ) 
				{
					if (IsDirectory(filename)) return 0;
				}
				else
				{
					throw e;
				}
			}

			return length;
		}

		/// <summary>
		/// A path starting with the separator is absolute, and only its first character is dropped.
		/// Otherwise it is joined under _currentDirectory, or returned unchanged when there is no
		/// current directory.
		/// </summary>
		private string SetPathIntoURIOrFull( string path )
		{
			if( path.StartsWith(StringResolver.Decode(-340527924)) )
			{
				return path.Substring(1);
			}

			return ( string.Empty.Equals( this._currentDirectory ) || this._currentDirectory == null ) ? path : this._currentDirectory + StringResolver.Decode(-340527924) + path;
		}

		/// <summary>
		/// A size request's ContentLength carries the file size. finally closes the response even
		/// when GetResponse throws.
		/// </summary>
		private long FileLength(FtpWebRequest request)
		{
			long length = -1;
			FtpWebResponse resp = null;
			try 
			{
				resp   = (FtpWebResponse)request.GetResponse();
				length = resp.ContentLength;
			} 
			finally 
			{
				this.HandleWebStream( resp );
			}

			return length;
		}

		public bool DirectoryExists(string dirName)
		{
			// The same check as FileExists: any entry of that name in the current listing, of any
			// type.
			return FileExists(dirName);
		}

		/// <summary>
		/// Only the current directory's listing is searched, and names are compared without case.
		/// </summary>
		public bool FileExists(string filename)
		{
			if (filename.StartsWith(StringResolver.Decode(-340527924))) 
			{
				filename = filename.Substring(1);
			}
			FtpFileInfo[] files = ListCurrentDirectory();
			foreach (FtpFileInfo file in files) 
			{
				if (filename.Equals(file.Name, StringComparison.InvariantCultureIgnoreCase)) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the text before the last separator. A path equal to the separator is returned as
		/// is. Callers pass paths starting with the separator, so a top-level entry gives an empty
		/// string.
		/// </summary>
		private string GetFilePath( string path ) 
		{
			if( StringResolver.Decode(-340527924).Equals(path) ) 
			{ 
				return path; 
			}
			return path.Substring(0, path.LastIndexOf(StringResolver.Decode(-340527924)));
		}

		/// <summary>
		/// Returns the text after the last separator, or the whole path when there is none.
		/// </summary>
		private string GetFileName( string path ) 
		{
			if (path.IndexOf(StringResolver.Decode(-340527924)) > -1) 
			{
				return path.Substring(path.LastIndexOf(StringResolver.Decode(-340527924))+1);
			}
			return path;
		}

		/// <summary>
		/// An absolute path lists its parent folder, while a relative one lists only the current
		/// directory. Only the last name part is compared. An unknown name returns false.
		/// </summary>
		public bool IsDirectory(string directory) 
		{
			FtpFileInfo[] files = new FtpFileInfo[0];
			if (directory.StartsWith(StringResolver.Decode(-340527924))) 
			{
				files = ListDirectory(this.GetFilePath(directory));
			}
			else 
			{
				files = ListCurrentDirectory();
			}

			foreach (FtpFileInfo file in files) 
			{
				if (this.GetFileName(directory).Equals(file.Name, StringComparison.InvariantCultureIgnoreCase)) 
				{
					return file.IsDirectory();
				}
			}

			return false;
		}

		public FtpFileInfo[] ListCurrentDirectory()
		{
			return ListDirectory(StringResolver.Decode(-340527969));
		}

		//listing a specific directory
		public FtpFileInfo[] ListDirectory(string dirName)
		{
			String uri = this.SetPathIntoURIOrFull(dirName);

			this._request 		= CreateFtpWebRequest(uri);
			this._request.Method  = WebRequestMethods.Ftp.ListDirectoryDetails;
			
			FtpWebResponse resp = (FtpWebResponse)_request.GetResponse();
			StreamReader sr = new StreamReader(resp.GetResponseStream());

			String listing = sr.ReadToEnd();
			resp.Close();

			FtpFileInfo[] files = FtpListingReader.ParseListing(listing);
			foreach( FtpFileInfo file in files ) 
			{
				// FullName uses CurrentDirectory as it stands at the time of the call.
				file.FullName = CurrentDirectory + StringResolver.Decode(-340527924) + file.Name;
			}

			return files;
		}

		/// <summary>
		/// Testing some of the use cases for file sizing, dir list, etc.
		/// </summary>
		/// <param name="args"></param>
		public static void Main(string[] args)
		{
			// Manual check against a fixed host. Blocks on Console.ReadLine at the end.
			FtpClient client = new FtpClient();
			client.Connect(StringResolver.Decode(-340528114));

			if( !client.DirectoryExists(StringResolver.Decode(-340528066)) )
			{
				client.CreateDirectory(StringResolver.Decode(-340528066));
			}

			Console.WriteLine(client.CurrentDirectory);
			Print(client.ListCurrentDirectory());
			Print(client.ListDirectory(StringResolver.Decode(-340528066)));

			client.Disconnect();
			Console.ReadLine();
		}

		/// <summary>
		/// Pads the name to 40 columns and the length to 10. The timestamp prints as a short date
		/// in the current culture.
		/// </summary>
		public static void Print(FtpFileInfo[] files) 
		{
			foreach (FtpFileInfo file in files)
			{
				Console.Write(file.Name.PadRight(40));
				Console.Write(Convert.ToString(file.Length).PadLeft(10));
				Console.Write(StringResolver.Decode(-340528086));
				Console.WriteLine(file.Timestamp.ToShortDateString());
			}
		}

		/// <summary>
		/// Create address, tell FTP server of our intentions.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private FtpWebRequest CreateFtpWebRequest( string path )
		{
			// _host already carries the scheme prefix added in Connect.
			String address = this._host + ":" + this._port + StringResolver.Decode(-340527924) + path;

			FtpWebRequest create = (FtpWebRequest)FtpWebRequest.Create(address);
			// With no user name, no credentials are set and FtpWebRequest uses its default
			// anonymous logon.
			if( _username != null && _username.Length > 0) 
			{
				/// Typically we send logon command at the first request, which is currently
				/// an option.
				create.Credentials = new NetworkCredential(_username, _password);
			}

			create.EnableSsl = this._useSSL;
				
			// This callback is process-wide, so every request replaces any callback set elsewhere
			// in the process.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback( ValidateCertificate );

			create.UseBinary = _connectionMode == ConnectionMode.BINARY;

			return create;
		}

		/// <summary>
		/// A certificate is accepted only when no policy errors were reported.
		/// </summary>
		private bool ValidateCertificate (Object requestor, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) 
		{
			return errors == SslPolicyErrors.None;
		}
	}
}
