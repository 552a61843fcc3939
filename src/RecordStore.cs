using System;

/// <summary>
///   Class managing stored records.
/// </summary>
public sealed class RecordStore : RecordStoreBase
{
	// ************************************************************
	//
	// Public methode(s)
	//
	// ************************************************************

	/// <summary>
	///   Stores a new value.
	/// </summary>
	/// <param name="scValue">Value in text.</param>
	public void Put(string scValue)
	{
		ResultReader oReader = this.CreateCommand(ResourceStrings.Get(1077662519), false);
		oReader.AddString(scValue);
		oReader.Execute();
	}

	/// <summary>
	///   Reads the next stored row.
	/// </summary>
	/// <returns>Return the row read.</returns>
	public Row Take()
	{
		ResultReader oReader = this.CreateCommand(ResourceStrings.Get(1077662503), false);
		oReader.Execute();
		return this.ReadRow(oReader);
	}

	/// <summary>
	///   Get all stored records.
	/// </summary>
	/// <returns>Return new instance of list containing the records.</returns>
	public RecordList ReadRecords()
	{
		ResultReader oReader = this.CreateCommand(ResourceStrings.Get(1077661889), false);
		oReader.Execute();
		uint count = oReader.ReadUInt32();

		// list containing the records
		RecordList oResults = new RecordList();
		oResults.Capacity = (int)count;

		for (int i = 0; i < count; i++)
		{
			int id = oReader.ReadInt32();
			DateTime dtCreateTime = oReader.ReadDateTime();
			DateTime dtUpdateTime = oReader.ReadDateTime();
			RecordKind kind = (RecordKind)oReader.ReadByte();
			string scName = oReader.ReadString();
			RecordEntry oRow = new RecordEntry(id, dtCreateTime, dtUpdateTime, kind, scName);

			oResults.Add(oRow);
		}

		return oResults;
	}
}
