// Stand-in for SQLite4Unity3d: a thin namespace over the NuGet package sqlite-net-pcl (the library it
// is a copy of). Table<T>().Where(...) is turned into SQL by sqlite-net.
using System;

namespace SQLite4Unity3d
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly = 1,
		ReadWrite = 2,
		Create = 4
	}

	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags)
			: base(databasePath, (SQLite.SQLiteOpenFlags)openFlags)
		{
		}
	}

	/// <summary>Marks the key column; reads need no key, so sqlite-net is not told of it.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AutoIncrementAttribute : Attribute
	{
	}
}
