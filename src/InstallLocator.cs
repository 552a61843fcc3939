using System.Globalization;

/// <summary>
///   Reads the installation of a game from the INI file in its directory:
///   [Game] Root=the root folder of the host, Version=its version.
/// </summary>
internal sealed class InstallLocator
{
	private string gameDirectory;
	private string rootDirectory = string.Empty;
	private string versionText = string.Empty;

	public InstallLocator(string gameDirectory)
	{
		this.gameDirectory = gameDirectory;
	}

	public void Read()
	{
		ScriptRunner runner = new ScriptRunner(this.gameDirectory + "Game.ini");
		// An empty or missing Root stays empty instead of becoming a lone separator.
		this.rootDirectory = PathHelper.Paths.WithSeparator(runner.ReadValue("Game", "Root", string.Empty));
		this.versionText = runner.ReadValue("Game", "Version", string.Empty);
	}

	public string RootDirectory()
	{
		return this.rootDirectory;
	}

	public string VersionText()
	{
		return this.versionText;
	}

	public decimal Version()
	{
		decimal result;
		// The failed result of TryParse is ignored, so a version text that does not parse gives 0.
		decimal.TryParse(this.versionText.Replace(ResourceStrings.Get(1077664838), CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator), out result);
		return result;
	}
}
