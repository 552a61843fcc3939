using System;
using System.IO;

/// <summary>
///   Reads the values of an INI file: [section] lines and key=value lines.
/// </summary>
internal sealed class ScriptRunner
{
	private string fileName;

	public ScriptRunner(string fileName)
	{
		this.fileName = fileName;
	}

	public string ReadValue(string section, string key, string defaultValue)
	{
		string result = defaultValue;
		if (!File.Exists(this.fileName))
		{
			return result;
		}
		string current = string.Empty;
		foreach (string item in File.ReadAllLines(this.fileName))
		{
			string line = item.Trim();
			// Lines before any section belong to the empty section name.
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				current = line.Substring(1, line.Length - 2).Trim();
				continue;
			}
			int index = line.IndexOf('=');
			// index > 0 skips lines with no '=' or with an empty key. Section and key compare
			// case-insensitively, and the first matching line wins.
			if (index > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && string.Equals(line.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
			{
				result = line.Substring(index + 1).Trim();
				return result;
			}
		}
		return result;
	}
}
