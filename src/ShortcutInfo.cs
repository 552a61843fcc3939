using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

/// <summary>
///   The host's database: tables kept as files in its data directory, beside the
///   info file Database.ini ([Database] Id=..., Name=...).
/// </summary>
internal sealed class ShortcutInfo
{
	/// <summary>
	///   Read-only: Insert and Delete refuse while set.
	/// </summary>
	public bool ReadOnly;

	private string rootDirectory;
	private string defaultDirectory;
	private ResultCode searchResult;
	private string dataDirectory;
	private Info info;
	private Dictionary<string, DataTable> transaction;

	public ShortcutInfo(string rootDirectory)
	{
		this.rootDirectory = rootDirectory;
	}

	/// <summary>
	///   Looks for the host's default data directory under the root.
	/// </summary>
	public void Initialize()
	{
		// Root "C:\host" gives "C:\host\Data\", whether or not the root ends in a separator.
		this.defaultDirectory = PathHelper.Paths.WithSeparator(PathHelper.Paths.WithSeparator(this.rootDirectory) + "Data");
		this.searchResult = Directory.Exists(this.defaultDirectory) ? ResultCode.Ok : ResultCode.NotFound;
	}

	public ResultCode SearchResult()
	{
		return this.searchResult;
	}

	/// <summary>
	///   Opens the database in the given folder, the default one when empty.
	/// </summary>
	public bool OpenDirectory(string path)
	{
		bool result = false;
		// An empty path falls back to the default folder, so Initialize must have run first.
		if (string.IsNullOrEmpty(path))
		{
			path = this.defaultDirectory;
		}
		path = PathHelper.Paths.WithSeparator(path);
		// A folder without Database.ini gives false and leaves the earlier info and data directory
		// in place.
		if (!File.Exists(path + "Database.ini"))
		{
			return result;
		}
		ScriptRunner runner = new ScriptRunner(path + "Database.ini");
		this.info = new Info(runner.ReadValue("Database", "Id", string.Empty), runner.ReadValue("Database", "Name", string.Empty));
		// Kept with its trailing separator, so table file names are appended directly.
		this.dataDirectory = path;
		result = true;
		return result;
	}

	public Info GetInfo()
	{
		return this.info;
	}

	public string GetDataDirectory()
	{
		return this.dataDirectory;
	}

	/// <summary>
	///   Asks for a folder; the chosen folder, or empty.
	/// </summary>
	public string BrowseForFolder(IntPtr owner)
	{
		string result = string.Empty;
		using (FolderBrowserDialog dialog = new FolderBrowserDialog())
		{
			if (dialog.ShowDialog(Control.FromHandle(owner)) == DialogResult.OK)
			{
				result = dialog.SelectedPath;
			}
		}
		return result;
	}

	public void BeginTransaction()
	{
		this.transaction = new Dictionary<string, DataTable>();
	}

	public void CommitTransaction()
	{
		// The transaction is cleared before writing because Write saves only while no transaction
		// is open. Each table touched is written once.
		Dictionary<string, DataTable> tables = this.transaction;
		this.transaction = null;
		foreach (KeyValuePair<string, DataTable> table in tables)
		{
			this.Write(table.Key, table.Value);
		}
	}

	public void RollbackTransaction()
	{
		// Drops the cached tables without writing them, so every change since BeginTransaction is
		// lost.
		this.transaction = null;
	}

	public void Insert(string table, ParameterSet parameters)
	{
		// Checked before the table is read, so a refused call changes nothing.
		this.CheckWritable();
		DataTable data = this.Open(table);
		DataRow row = data.NewRow();
		foreach (KeyValuePair<string, FieldValue> parameter in parameters)
		{
			// Each key must name a column of the table, or the row indexer throws.
			row[parameter.Key] = parameter.Value.Data();
		}
		data.Rows.Add(row);
		// Inside a transaction this changes only the cached table, and CommitTransaction writes it
		// later.
		this.Write(table, data);
	}

	public void Delete(string table, string filter)
	{
		this.CheckWritable();
		DataTable data = this.Open(table);
		foreach (DataRow row in data.Select(filter))
		{
			row.Delete();
		}
		this.Write(table, data);
	}

	/// <summary>
	///   The table, as the open transaction holds it or else as its file holds it.
	/// </summary>
	internal DataTable Open(string table)
	{
		DataTable result;
		if (this.transaction != null && this.transaction.TryGetValue(table, out result))
		{
			return result;
		}
		result = new DataTable();
		result.ReadXml(this.dataDirectory + table + ResourceStrings.Get(1077668564));
		if (this.transaction != null)
		{
			// Cached so that later calls in the same transaction see the earlier changes to this
			// table.
			this.transaction.Add(table, result);
		}
		return result;
	}

	private void Write(string table, DataTable data)
	{
		if (this.transaction == null)
		{
			// AcceptChanges removes the rows marked deleted, so they are left out of the file.
			data.AcceptChanges();
			// The schema is written too, so reading the file back keeps the column types.
			data.WriteXml(this.dataDirectory + table + ResourceStrings.Get(1077668564), XmlWriteMode.WriteSchema);
		}
	}

	private void CheckWritable()
	{
		if (this.ReadOnly)
		{
			throw new InvalidOperationException("The database is read-only.");
		}
	}

	/// <summary>
	///   The database's id and name.
	/// </summary>
	internal sealed class Info
	{
		public readonly string Id;

		public readonly string Name;

		public Info(string id, string name)
		{
			this.Id = id;
			this.Name = name;
		}
	}
}
