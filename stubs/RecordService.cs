// Stand-in for the host application's record service (the host is not part of this program):
// answers RecordStore's put, take and list over the folders under the root, on the file system.
using System;
using System.IO;

internal sealed class RecordService
{
	private string rootDirectory;
	private string stored = string.Empty;
	private bool readOnly;

	public RecordService(string rootDirectory)
	{
		this.rootDirectory = rootDirectory;
	}

	public void SetReadOnly(bool value)
	{
		this.readOnly = value;
	}

	/// <summary>
	///   Runs a command on its arguments and returns the answer.
	/// </summary>
	public byte[] Execute(string name, byte[] arguments)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(arguments));
		MemoryStream answer = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(answer);
		string folder = Path.Combine(this.rootDirectory, this.stored);
		switch (name)
		{
			case "put":
				if (this.readOnly)
				{
					throw new InvalidOperationException("The record service is read-only.");
				}
				this.stored = reader.ReadString();
				break;
			case "take":
				writer.Write(this.stored);
				writer.Write(folder);
				break;
			case "list":
				string[] entries = Directory.GetFileSystemEntries(folder);
				Array.Sort(entries, StringComparer.Ordinal);
				writer.Write((uint)entries.Length);
				for (int i = 0; i < entries.Length; i++)
				{
					writer.Write(i + 1);
					writer.Write(File.GetCreationTime(entries[i]).ToBinary());
					writer.Write(File.GetLastWriteTime(entries[i]).ToBinary());
					writer.Write((byte)(Directory.Exists(entries[i]) ? 1 : 0));
					writer.Write(Path.GetFileName(entries[i]));
				}
				break;
			default:
				throw new NotSupportedException("Unknown command: " + name);
		}
		return answer.ToArray();
	}
}
