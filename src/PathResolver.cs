using System;
using System.Collections.Generic;
using System.Data;

/// <summary>
///   Queries on the host's database and look-ups among the stored records.
/// </summary>
internal static class PathResolver
{
	/// <summary>
	///   A cursor on the first row of the table that matches the filter, null when none;
	///   with options, one row holding the asked values.
	/// </summary>
	public static Cursor Select(ShortcutInfo database, string table, string filter, string sort, QueryOptions options, int offset, int count)
	{
		Cursor result = null;
		DataTable data = database.Open(table);
		if (options != null)
		{
			data = options.Apply(data, filter);
			// The options have already filtered the rows, and their single row has no columns to
			// filter on, so the filter must not be applied again.
			filter = null;
		}
		List<DataRow> rows = new List<DataRow>(data.Select(filter, sort));
		// An offset at or past the row count gives null, so no matching rows gives null rather
		// than an empty cursor.
		if (offset >= rows.Count)
		{
			return result;
		}
		// A negative count means all remaining rows, and a count beyond them is cut. For example,
		// 5 rows with offset 2 and count 10 give 3.
		if (count < 0 || count > rows.Count - offset)
		{
			count = rows.Count - offset;
		}
		result = new Cursor(rows.GetRange(offset, count).ToArray());
		return result;
	}

	public static RecordEntry FindRecord(RecordStore store, int id)
	{
		// Find gives null when no entry matches, and the first match wins.
		return store.ReadRecords().Find(entry => entry.Id == id);
	}

	public static RecordEntry FindRecord(RecordStore store, string name)
	{
		// Names compare exactly, case included.
		return store.ReadRecords().Find(entry => entry.Name == name);
	}

	internal static class ParamBuilder
	{
		public static string Combine(string[] conditions)
		{
			// {"a=1", "b=2"} gives "(a=1) AND (b=2)".
			return "(" + string.Join(") AND (", conditions) + ")";
		}
	}
}

/// <summary>
/// Starts on the first row. MoveNext advances and tells whether a row remains, and Field past the
/// last row throws.
/// </summary>
internal sealed class Cursor
{
	private DataRow[] rows;
	private int index;

	public Cursor(DataRow[] rows)
	{
		this.rows = rows;
	}

	public FieldValue Field(string column)
	{
		return new FieldValue(this.rows[this.index][column]);
	}

	public bool MoveNext()
	{
		this.index++;
		return this.index < this.rows.Length;
	}
}

internal sealed class QueryOptions
{
	private List<string> maximums = new List<string>();

	/// <summary>
	///   Asks for a value over a column; Maximum is the one flag.
	/// </summary>
	public void AddColumn(string column, QueryFlag flag)
	{
		this.maximums.Add(column);
	}

	/// <summary>
	///   One row holding the maximum of each column over the matching rows, -1 when none match.
	/// </summary>
	internal DataTable Apply(DataTable data, string filter)
	{
		DataTable result = new DataTable();
		foreach (string column in this.maximums)
		{
			result.Columns.Add(column, typeof(object));
		}
		DataRow row = result.NewRow();
		foreach (string column in this.maximums)
		{
			object value = data.Compute("Max(" + column + ")", filter);
			// Max over no matching rows is DBNull. It becomes -1 so that FieldValue.ToInt32 can
			// read it, because Convert.ToInt32 throws on DBNull.
			row[column] = value == DBNull.Value ? (object)(-1) : value;
		}
		result.Rows.Add(row);
		return result;
	}
}

internal sealed class ParameterSet : Dictionary<string, FieldValue>
{
}

internal static class ValueFactory
{
	public static FieldValue FromInt(int value)
	{
		return new FieldValue(value);
	}

	public static FieldValue FromString(string value)
	{
		return new FieldValue(value);
	}
}

internal sealed class FieldValue
{
	private object data;

	public FieldValue(object data)
	{
		this.data = data;
	}

	public object Data()
	{
		return this.data;
	}

	public int ToInt32()
	{
		return Convert.ToInt32(this.data);
	}
}
