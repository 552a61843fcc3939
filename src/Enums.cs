internal enum RunMode
{
	Standard,
	Extended
}

internal enum GameType
{
	None,
	First,
	Second,
	Third,
	Fourth
}

internal enum LaunchOption
{
	None,
	Variant1,
	Variant2
}

/// <summary>
///   Kind of a table row: a header names the columns, a data row holds values.
/// </summary>
internal enum EntryKind
{
	Header,
	Data
}

public enum ColumnType
{
}

internal enum ResultCode
{
	Ok,
	NotFound
}

internal enum QueryFlag
{
	Maximum
}

public enum RecordKind : byte
{
	File,
	Folder
}
