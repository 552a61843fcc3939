using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
///   Base of the stores that send commands to the host's record service.
/// </summary>
public class RecordStoreBase
{
	/// <summary>
	///   Read-only: once applied by Initialize(), the service refuses to store values.
	/// </summary>
	public bool ReadOnly;

	private RecordService service;

	internal void SetService(RecordService value)
	{
		this.service = value;
	}

	/// <summary>
	///   Applies the read-only flag to the service.
	/// </summary>
	public void Initialize()
	{
		// Needs SetService first. The flag is copied at this call, so later changes to ReadOnly
		// take effect only when Initialize runs again.
		this.service.SetReadOnly(this.ReadOnly);
	}

	protected ResultReader CreateCommand(string name, bool wait)
	{
		return new ResultReader(this.service, name);
	}

	protected Row ReadRow(ResultReader reader)
	{
		// Name is read before the full path, the order the answer holds them. Swapping the reads
		// would swap the fields.
		return new Row(reader.ReadString(), reader.ReadString());
	}
}

/// <summary>
///   A command sent to the record service: its arguments, then the answer read in order.
/// </summary>
public sealed class ResultReader
{
	private RecordService service;
	private string name;
	private MemoryStream arguments = new MemoryStream();
	private BinaryReader answer;

	internal ResultReader(RecordService service, string name)
	{
		this.service = service;
		this.name = name;
	}

	public void AddString(string value)
	{
		// BinaryWriter writes each string length-prefixed, as BinaryReader.ReadString expects.
		// Arguments travel in the order they were added.
		new BinaryWriter(this.arguments).Write(value);
	}

	public void Execute()
	{
		// Sends every argument added so far. The Read methods throw until this has run, and they
		// must follow the order of the answer.
		this.answer = new BinaryReader(new MemoryStream(this.service.Execute(this.name, this.arguments.ToArray())));
	}

	public uint ReadUInt32()
	{
		return this.answer.ReadUInt32();
	}

	public int ReadInt32()
	{
		return this.answer.ReadInt32();
	}

	public DateTime ReadDateTime()
	{
		// Dates travel as the Int64 of DateTime.ToBinary, which keeps their kind.
		return DateTime.FromBinary(this.answer.ReadInt64());
	}

	public byte ReadByte()
	{
		return this.answer.ReadByte();
	}

	public string ReadString()
	{
		return this.answer.ReadString();
	}
}

/// <summary>
///   A stored row: the name and its full path.
/// </summary>
public sealed class Row
{
	public readonly string Name;

	public readonly string FullPath;

	public Row(string name, string path)
	{
		this.Name = name;
		this.FullPath = path;
	}
}

/// <summary>
///   An entry of a folder, as the record service lists it.
/// </summary>
public sealed class RecordEntry
{
	public readonly int Id;

	public readonly DateTime Created;

	public readonly DateTime Updated;

	public readonly RecordKind Kind;

	public readonly string Name;

	public RecordEntry(int id, DateTime created, DateTime updated, RecordKind kind, string name)
	{
		this.Id = id;
		this.Created = created;
		this.Updated = updated;
		this.Kind = kind;
		this.Name = name;
	}
}

public sealed class RecordList : List<RecordEntry>
{
}
