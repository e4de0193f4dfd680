using System;
using System.Text.RegularExpressions;

namespace SolbeTo.FTP
{
	/// <summary>
	/// A "bean" style Javabean class, hold information on parsed FTP files.
	/// </summary>

	[Serializable]
	public class FtpFileInfo 
	{
		#region File Types
		/// <summary>
		/// Regular file.
		/// </summary>
		public const int FILE_TYPE			= 0;

		/// <summary>
		/// Directory file.
		/// </summary>
		public const int DIRECTORY_TYPE		= 1;

		/// <summary>
		/// Symbolic link.
		/// </summary>
		public const int SYMBOLIC_LINK_TYPE	= 2;

		/// <summary>
		/// We were unable to determine the type.
		/// </summary>
		public const int UNKNOWN_TYPE		= 3;
		#endregion

		#region Access Levels
		/// <summary>
		/// First index of _permissions.
		/// </summary>
		public const int USER_ACCESS  = 0;
		public const int GROUP_ACCESS = 1;
		public const int WORLD_ACCESS = 2;
		#endregion

		#region Permissions
		/// <summary>
		/// Second index of _permissions. Both indexes run 0 to 2 to fit the 3x3 array.
		/// </summary>
		public const int READ_PERMISSION    = 0;
		public const int WRITE_PERMISSION   = 1;
		public const int EXECUTE_PERMISSION = 2;
		#endregion

		#region Other Constants
		/// <summary>
		/// Character or block device.
		/// </summary>
		public const int DEVICE_TYPE        = 10;
		#endregion
	
		#region Data
		internal int    _type;
		internal int    _hardLinkCount;
		internal long   _size;
		internal string _rawListing;
		internal string _user;
		internal string _group;
		internal string _name;
		internal string _fullName;
		internal string _link;
		internal System.DateTime _date;
		internal bool[,] _permissions;
		#endregion

		/// <summary>
		/// Create a default file.
		/// </summary>
		public FtpFileInfo() 
		{
			// Indexed [access, permission]. All entries are false until a parser sets them.
			this._permissions = new bool[3, 3];

			this._rawListing = null;

			this._type 		 = UNKNOWN_TYPE;
			this._hardLinkCount 	 = 0;
			this._size 		 = 0;

			this._user  	 = null;
			this._group 	 = null;
			// Defaults to the creation time until a parser sets it.
			this._date  	 = DateTime.Now;
			this._name 		 = null;
		}
        
		public virtual void SetRawListing( string rawListing ) 
		{	
			this._rawListing = rawListing;
		}

		public virtual string GetRawListing() 
		{ 
			return this._rawListing; 
		}

		public virtual bool IsDirectory() 
		{ 
			return this._type == DIRECTORY_TYPE; 
		}

		public virtual bool IsFile() 
		{ 
			// False for links, devices and unknown entries, so code acting only on IsFile skips
			// them.
			return this._type == FILE_TYPE; 
		}

		public virtual bool IsSymbolicLink() 
		{ 
			return this._type == SYMBOLIC_LINK_TYPE; 
		}

		public virtual bool IsUnknown() 
		{ 
			return this._type == UNKNOWN_TYPE; 
		}

		public int Type
		{
			get { return this._type; }
			set { this._type = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string FullName
		{
			get { return _fullName; }
			set { _fullName = value; }
		}
        
		public long Length
		{
			get { return _size; }
			set { _size = value; }
		}

		public virtual void SetHardLinkCount( int links ) 
		{ 
			this._hardLinkCount = links; 
		}

		public virtual int GetHardLinkCount() 
		{ 
			return this._hardLinkCount ; 
		}

		public string Group
		{
			get { return _group; }
			set { _group = value; }
		}

		public string Owner
		{
			get { return this._user; }
			set { this._user = value; }
		}

		public virtual void SetLink( string link ) 
		{ 
			this._link = link; 
		}

		public virtual string GetLink() 
		{ 
			return this._link; 
		}

		public DateTime Timestamp
		{
			get { return this._date; }
			set { this._date = value; }
		}
        
		/// <summary>
		/// Indexes outside 0 to 2 throw IndexOutOfRangeException.
		/// </summary>
		public virtual void SetPermission(int access, int permission, bool value) 
		{
			this._permissions[access,permission] = value;
		}

		public virtual bool HasPermission(int access, int permission) 
		{
			return this._permissions[access,permission];
		}

		/// <summary>
		/// This is really just a debugging and lets the client see the raw listing if the toString() is called on it.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Null when no raw listing was set.
			return this._rawListing;
		}
	}
}
