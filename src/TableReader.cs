using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
///   Reads a table file whose lines start with a key and a row kind.
/// </summary>
internal sealed class TableReader
{
	private string fileName;
	private string log;
	private ArrayList rows;
	private string currentKey;
	private EntryKind mode;
	private ArrayList fields;
	private int rowIndex;
	private Dictionary<string, object> columns = new Dictionary<string, object>();

	public TableReader()
	{
		this.Clear();
	}

	private void Clear()
	{
		this.log = string.Empty;
		this.rows = new ArrayList();
		this.columns = new Dictionary<string, object>();
	}

	private void AddLog(string message)
	{
		this.log = this.log + ResourceStrings.Get(1077658827) + message + Environment.NewLine;
	}

	/// <summary>
	///   Loads all lines of the given file.
	/// </summary>
	public bool LoadFile(string value)
	{
		bool result = false;
		this.fileName = value;
		// A missing file is logged rather than thrown, and it leaves the loaded rows unchanged.
		if (!File.Exists(this.fileName))
		{
			this.AddLog(string.Format(ResourceStrings.Get(1077658866), this.fileName));
			return result;
		}
		// The encoding is fetched outside the try, so a failure here is thrown rather than logged.
		Encoding encoding = Encoding.GetEncoding(1250);
		Stream stream = null;
		try
		{
			stream = new FileStream(this.fileName, FileMode.Open, FileAccess.Read);
			TextReader reader = new StreamReader(stream, encoding);
			string item;
			while ((item = reader.ReadLine()) != null)
			{
				// Lines are appended to those already loaded. Only the constructor clears them, so
				// loading two files keeps the lines of both.
				this.rows.Add(item);
			}
			result = true;
		}
		catch (Exception ex)
		{
			this.AddLog(ex.Message);
		}
		// Reached after success and after a logged failure alike, so the file is released either
		// way.
		if (stream != null)
		{
			stream.Close();
		}
		return result;
	}

	public bool MoveToRow(int value)
	{
		bool result = false;
		// There is no range check, so an index outside the rows throws from the ArrayList.
		this.rowIndex = value;
		result = this.ParseRow();
		return result;
	}

	/// <summary>
	///   Counts the data rows that follow the current header row with the same key.
	/// </summary>
	public int CountMatchingRows()
	{
		int count = 0;
		if (this.Mode() != EntryKind.Header)
		{
			return count;
		}
		int startRow = this.RowIndex();
		string key = this.CurrentKey();
		int index = startRow + 1;
		while (index < this.Rows().Count)
		{
			if (!this.MoveToRow(index))
			{
				// A row that cannot be parsed makes the whole count -1, even after some rows were
				// counted.
				count = -1;
				break;
			}
			if (this.CurrentKey() != key || this.Mode() != EntryKind.Data)
			{
				break;
			}
			count++;
			index++;
		}
		// A header with no data rows after it still gives 1. For example, a header at row 3 with
		// data at rows 4 and 5 and another key at row 6 gives 2.
		if (count == 0)
		{
			count = 1;
		}
		// Reselects the header so that the current key and mode are the header's again, not those
		// of the last row examined.
		this.rowIndex = startRow;
		this.MoveToRow(this.rowIndex);
		return count;
	}

	public bool SelectRow(int value)
	{
		bool result = false;
		this.rowIndex = value;
		if (!this.ParseRow())
		{
			return result;
		}
		if (this.mode == EntryKind.Header)
		{
			// Only the first header seen for a key defines its columns. A later header with the
			// same key is parsed but does not change them.
			if (!this.columns.ContainsKey(this.currentKey))
			{
				Dictionary<string, int> indexes = new Dictionary<string, int>();
				this.fields = CsvParser.Split(this.rows[value].ToString());
				// Columns start at the third field, after the key and the kind. A repeated column
				// name keeps its first index.
				for (int i = 2; i < this.fields.Count; i++)
				{
					if (!indexes.ContainsKey(this.fields[i].ToString()))
					{
						indexes.Add(this.fields[i].ToString(), i);
					}
				}
				this.columns.Add(this.currentKey, indexes);
			}
		}
		else
		{
			this.fields = CsvParser.Split(this.rows[value].ToString());
		}
		result = true;
		return result;
	}

	public bool TryGetField(string name, out string value)
	{
		bool result = false;
		value = string.Empty;
		// Throws when no header for the current key has been selected yet.
		Dictionary<string, int> dictionary = (Dictionary<string, int>)this.columns[this.currentKey];
		// A data row shorter than its header gives false for the missing columns and logs the
		// name.
		if (dictionary.ContainsKey(name) && dictionary[name] < this.fields.Count)
		{
			value = this.fields[dictionary[name]].ToString();
			result = true;
		}
		else
		{
			this.AddLog(string.Format(ResourceStrings.Get(1077658772), name));
		}
		return result;
	}

	public Dictionary<string, int> ColumnIndexes()
	{
		return (Dictionary<string, int>)this.columns[this.currentKey];
	}

	private bool ParseRow()
	{
		bool result = false;
		string line = this.rows[this.rowIndex].ToString();
		// Line numbers in the log are one-based.
		int lineNumber = this.RowIndex() + 1;
		string error = string.Format(ResourceStrings.Get(1077658743), lineNumber.ToString(), this.fileName);
		int first = line.IndexOf(ResourceStrings.Get(1077659096), 0);
		if (first < 0)
		{
			this.AddLog(error);
			return result;
		}
		// Keys are upper-cased, so header and data rows match whatever the case of their keys.
		this.currentKey = line.Substring(0, first).ToUpper();
		int second = line.IndexOf(ResourceStrings.Get(1077659096), first + 1);
		if (second < 0)
		{
			this.AddLog(error);
			return result;
		}
		string kind = line.Substring(first + 1, second - first - 1);
		if (kind == ResourceStrings.Get(1077662393))
		{
			this.mode = EntryKind.Header;
		}
		else if (kind == ResourceStrings.Get(1077662369))
		{
			this.mode = EntryKind.Data;
		}
		else
		{
			this.AddLog(error);
			return result;
		}
		result = true;
		return result;
	}

	public string Log()
	{
		return this.log;
	}

	public ArrayList Rows()
	{
		return this.rows;
	}

	public string CurrentKey()
	{
		return this.currentKey;
	}

	public EntryKind Mode()
	{
		return this.mode;
	}

	public int RowIndex()
	{
		return this.rowIndex;
	}
}

public sealed class Descriptor
{
	public readonly string Name;

	public readonly string NormalizedName;

	public readonly ColumnType Kind;

	public readonly int Index;

	public Descriptor(string name, ColumnType kind, int index)
	{
		this.Name = name;
		// ToLower uses the current culture.
		this.NormalizedName = name.ToLower();
		this.Kind = kind;
		this.Index = index;
	}
}
