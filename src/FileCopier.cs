using System;
using System.IO;

/// <summary>
///   Copies a file into a folder.
/// </summary>
internal sealed class FileCopier
{
	private string source;
	private string targetDirectory;
	private string lastError = string.Empty;

	public FileCopier(string source, string targetDirectory)
	{
		this.source = source;
		this.targetDirectory = targetDirectory;
	}

	public bool Copy()
	{
		bool result = false;
		try
		{
			// Overwrites a file of the same name in the target. WithSeparator lets the target come
			// with or without a trailing separator.
			File.Copy(this.source, PathHelper.Paths.WithSeparator(this.targetDirectory) + Path.GetFileName(this.source), true);
		}
		catch (Exception ex)
		{
			this.lastError = ex.Message;
			return result;
		}
		result = true;
		return result;
	}

	public string LastError()
	{
		return this.lastError;
	}
}
