using System;
using System.IO;

/// <summary>
///   The data directories remembered for each database id.
/// </summary>
internal sealed class ConfigStore
{
	private XmlSettings settings;

	/// <summary>
	/// False when the common data directory cannot be created or the settings cannot be loaded. The
	/// other members need a successful Open first.
	/// </summary>
	public bool Open()
	{
		bool result = false;
		string directory = Launcher.GetCommonDataDirectory();
		try
		{
			Directory.CreateDirectory(directory);
			this.settings = new XmlSettings(directory + "DataDirectories.xml", null, false, true);
		}
		catch (Exception)
		{
			return result;
		}
		result = true;
		return result;
	}

	public bool TryGetDirectory(string key, out string path)
	{
		path = this.settings.GetString("directories", key, string.Empty);
		// An empty stored path counts as not found, the same as a missing key.
		return path != string.Empty;
	}

	public void SetDirectory(string key, string path)
	{
		this.settings.SetString("directories", key, path, false);
	}

	public void Save()
	{
		this.settings.Save();
	}
}
