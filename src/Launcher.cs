/*
 * Starts the program by filling LaunchSettings from the command line, then opening the data it
 * names. Run picks Extended or Standard mode from a marker in the command line. Extended mode
 * reads named arguments and a table file; Standard mode reads a file path and version text. After
 * either parser succeeds, Run builds a session, opens a read-only database at the install path,
 * asking the user for a folder when that fails, then resolves a record and derives names, ids and
 * paths from it. Initialize must run before Run, because settings and the loaded-file list stay
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed partial class Launcher
{
	/// <summary>
	/// Created in the constructor and shown or hidden by ShowStatus and HideStatus; ShowMessage
	/// hides it before any message box appears.
	/// </summary>
	private StatusForm statusForm;

	private bool isCancelled;

	private Patcher patcher;

	private RunMode runMode;

	/// <summary>
	/// Null until Initialize; Run, both argument parsers and GetSettingsFilePath all read through
	/// it.
	/// </summary>
	private Launcher.LaunchSettings settings;

	/// <summary>
	/// Holds the table paths that TryConfigureFromArguments loaded successfully.
	/// </summary>
	private List<string> loadedFiles;

	public Launcher()
	{
		this.statusForm = new StatusForm(this);
	}

	public string GetBaseDirectory()
	{
		return PathHelper.Paths.WithSeparator(AppDomain.CurrentDomain.BaseDirectory);
	}

	public string GetTempDirectory()
	{
		return PathHelper.Paths.WithSeparator(Path.GetTempPath()) + ResourceStrings.Get(1077668425);
	}

	public string GetMainFilePath()
	{
		return this.GetBaseDirectory() + ResourceStrings.Get(1077668375);
	}

	public string GetSettingsFilePath()
	{
		// Depends on the settings' target directory, so it is meaningful only after an argument
		// parser has succeeded.
		return this.GetSettings().GetTargetDirectory() + ResourceStrings.Get(1077668358);
	}

	public static string GetCommonDataDirectory()
	{
		return PathHelper.Paths.WithSeparator(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)) + ResourceStrings.Get(1077668411);
	}

	public string GetLogFilePath()
	{
		return this.GetBaseDirectory() + ResourceStrings.Get(1077668830);
	}

	public bool GetIsCancelled()
	{
		return this.isCancelled;
	}

	public void SetIsCancelled(bool value)
	{
		this.isCancelled = value;
	}

	public Patcher GetPatcher()
	{
		return this.patcher;
	}

	public void SetPatcher(Patcher value)
	{
		this.patcher = value;
	}

	public RunMode GetRunMode()
	{
		return this.runMode;
	}

	public void SetRunMode(RunMode value)
	{
		this.runMode = value;
	}

	public string GetProductVersion()
	{
		return Application.ProductVersion;
	}

	public string GetShortVersion()
	{
		string[] parts = Application.ProductVersion.Split(new char[] { '.' });
		return string.Format(ResourceStrings.Get(1077668851), parts[0], parts[1], parts[2]);
	}

	public DateTime GetBuildDate()
	{
		// Returns a fixed constant rather than reading build metadata from the assembly.
		return new DateTime(2023, 5, 9);
	}

	public string GetAppTitle()
	{
		return ResourceStrings.Get(1077671918);
	}

	public string GetProductName()
	{
		return ResourceStrings.Get(1077668834);
	}

	public Launcher.LaunchSettings GetSettings()
	{
		return this.settings;
	}

	public void SetSettings(Launcher.LaunchSettings value)
	{
		this.settings = value;
	}

	public List<string> GetLoadedFiles()
	{
		return this.loadedFiles;
	}

	public void SetLoadedFiles(List<string> value)
	{
		this.loadedFiles = value;
	}

	/// <summary>
	/// Run and both argument parsers use the objects created here.
	/// </summary>
	public void Initialize()
	{
		this.SetSettings(new Launcher.LaunchSettings());
		this.SetPatcher(new Patcher(this));
		this.SetLoadedFiles(new List<string>());
	}

	public void ShowStatus(string text, bool showLink)
	{
		// Setting TopMost and pumping messages brings the form to the front; clearing it again
		// lets other windows cover it later. DoEvents lets the window repaint while the caller
		// keeps the UI thread busy.
		this.statusForm.Show();
		this.statusForm.TopMost = true;
		Application.DoEvents();
		this.statusForm.TopMost = false;
		this.statusForm.SetStatusText(text);
		this.statusForm.SetLinkVisible(showLink);
		Application.DoEvents();
	}

	public void HideStatus()
	{
		this.statusForm.Hide();
		Application.DoEvents();
	}

	public DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		// Hiding the status form first keeps it from covering the message box.
		this.HideStatus();
		return MessageBox.Show(text, caption, buttons, icon);
	}

	public DialogResult ShowInfo(string text)
	{
		return this.ShowMessage(text, ResourceStrings.Get(1077668746), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	}

	public DialogResult ShowError(string text)
	{
		return this.ShowMessage(text, ResourceStrings.Get(1077668794), MessageBoxButtons.OK, MessageBoxIcon.Hand);
	}

	/// <summary>
	/// Returns true when the directory already exists or was created; on failure it shows the path
	/// and the exception message and returns false.
	/// </summary>
	public bool EnsureDirectory(string path)
	{
		bool result = false;
		if (!Directory.Exists(path))
		{
			try
			{
				Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				this.ShowError(string.Format(ResourceStrings.Get(1077668774), path, ex.Message));
				return result;
			}
		}
		result = true;
		return result;
	}

	public bool Run(IntPtr owner)
	{
		bool result = false;
		// The whole command line is upper-cased before the marker search.
		this.SetRunMode(Environment.CommandLine.ToUpper().Contains(ResourceStrings.Get(1077668641)) ? RunMode.Extended : RunMode.Standard);
		if (this.GetRunMode() == RunMode.Extended)
		{
			// Each parser shows its own error, so Run only has to return false here.
			if (!this.TryConfigureFromArguments())
			{
				return result;
			}
		}
		else if (!this.TryParseShortArguments())
		{
			return result;
		}
		Launcher.LaunchSettings current = this.GetSettings();
		current.SetSession(new Session());
		current.GetSession().Report(string.Format(ResourceStrings.Get(1077668654), this.GetBaseDirectory()), ResourceStrings.Get(1077668041), Session.SessionState.Started);
		current.GetSession().Attach(current.GetRootDirectory());
		current.SetDatabase(current.GetSession().CreateDatabase());
		current.GetDatabase().ReadOnly = true;
		current.GetDatabase().Initialize();
		// Only in Extended mode, and only when the database search reports NotFound, does it fall
		// back to a directory saved in ConfigStore under the product id from the table. If the
		// store cannot be opened or has no entry, the install path stays as it was.
		if (this.GetRunMode() == RunMode.Extended && current.GetDatabase().SearchResult() == ResultCode.NotFound)
		{
			ConfigStore storedConfig = new ConfigStore();
			if (storedConfig.Open())
			{
				string storedPath;
				if (storedConfig.TryGetDirectory(current.GetProductId(), out storedPath))
				{
					current.SetInstallPath(storedPath);
				}
			}
		}
		// When the install path cannot be opened, the user may browse for a folder. If that folder
		// also fails, Run returns false without a further message. If it succeeds, the folder is
		// saved under the database's Id, so the fallback above can find it on a later Extended
		// run.
		if (!current.GetDatabase().OpenDirectory(current.GetInstallPath()))
		{
			this.ShowInfo(string.Format(ResourceStrings.Get(1077668094), this.GetAppTitle()));
			string selectedPath = current.GetDatabase().BrowseForFolder(owner);
			if (!current.GetDatabase().OpenDirectory(selectedPath))
			{
				return result;
			}
			ConfigStore config = new ConfigStore();
			if (config.Open())
			{
				config.SetDirectory(current.GetDatabase().GetInfo().Id, selectedPath);
				config.Save();
			}
			current.SetInstallPath(selectedPath);
		}
		current.SetRecordStore(current.GetSession().CreateRecordStore());
		current.GetRecordStore().Put(current.GetDirectoryName());
		current.GetRecordStore().ReadOnly = true;
		current.GetRecordStore().Initialize();
		// Standard mode arrives with a file name taken from the file path, and Extended mode with
		// a product number from the table. The lookup uses whichever is set. Both values are then
		// written back from the entry, so both modes end with both values.
		if (string.IsNullOrEmpty(current.GetFileName()))
		{
			current.SetRecordEntry(PathResolver.FindRecord(current.GetRecordStore(), current.GetProductNumber()));
		}
		else
		{
			current.SetRecordEntry(PathResolver.FindRecord(current.GetRecordStore(), current.GetFileName()));
		}
		current.SetFileName(current.GetRecordEntry().Name);
		current.SetProductNumber(current.GetRecordEntry().Id);
		// The file path is rebuilt from the target directory and the resolved name, replacing the
		// one given on the command line in Standard mode.
		current.SetFilePath(string.Format(ResourceStrings.Get(1077668311), current.GetTargetDirectory(), current.GetFileName()));
		current.SetProductId(current.GetDatabase().GetInfo().Id);
		current.SetProductName(current.GetDatabase().GetInfo().Name);
		current.SetRecordName(current.GetRecordStore().Take().Name);
		current.SetRecordKey(current.GetRecordStore().Take().FullPath);
		// Reads one value from a file under the root directory, with an empty string as the
		// default.
		ScriptRunner runner = new ScriptRunner(current.GetRootDirectory() + ResourceStrings.Get(1077668297));
		current.SetScriptValue(runner.ReadValue(ResourceStrings.Get(1077668342), ResourceStrings.Get(1077668324), string.Empty));
		result = true;
		return result;
	}

	/// <summary>
	/// Each argument that is absent leaves its local as an empty string, so the later checks see
	/// missing directories or a missing table rather than null.
	/// </summary>
	public bool TryConfigureFromArguments()
	{
		bool result = false;
		string value = string.Empty;
		string tablePath = string.Empty;
		string gameDirectory = string.Empty;
		string targetDirectory = string.Empty;
		if (this.TryGetArgument(ResourceStrings.Get(1077668244), Environment.CommandLine, out value))
		{
			tablePath = value;
		}
		if (this.TryGetArgument(ResourceStrings.Get(1077668225), Environment.CommandLine, out value))
		{
			gameDirectory = value;
		}
		if (this.TryGetArgument(ResourceStrings.Get(1077668237), Environment.CommandLine, out value))
		{
			targetDirectory = value;
		}
		LaunchOption option = LaunchOption.None;
		if (this.TryGetArgument(ResourceStrings.Get(1077668281), Environment.CommandLine, out value))
		{
			// The game type changes only when its argument is present; the next check rejects the
			// None type, whether it comes from a missing value or an unrecognised one.
			this.GetSettings().SetGameType(this.ParseGameType(value, out option));
			this.GetSettings().SetLaunchOption(option);
		}
		if (this.GetSettings().GetGameType() == GameType.None)
		{
			this.ShowError(ResourceStrings.Get(1077668260));
			return result;
		}
		this.GetSettings().SetGameDirectory(PathHelper.Paths.WithSeparator(gameDirectory));
		if (!Directory.Exists(this.GetSettings().GetGameDirectory()))
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077668202), this.GetSettings().GetGameDirectory()));
			return result;
		}
		// The root directory, version text and version all come from files found under the game
		// directory.
		InstallLocator locator = new InstallLocator(this.GetSettings().GetGameDirectory());
		locator.Read();
		this.GetSettings().SetRootDirectory(locator.RootDirectory());
		this.GetSettings().SetVersionText(locator.VersionText());
		this.GetSettings().SetVersion(locator.Version());
		if (!Directory.Exists(this.GetSettings().GetRootDirectory()))
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077669619), this.GetSettings().GetRootDirectory()));
			return result;
		}
		this.GetSettings().SetTargetDirectory(PathHelper.Paths.WithSeparator(targetDirectory));
		if (!Directory.Exists(this.GetSettings().GetTargetDirectory()))
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077669450), this.GetSettings().GetTargetDirectory()));
			return result;
		}
		this.GetSettings().SetDirectoryName(PathHelper.Paths.LastSegmentName(this.GetSettings().GetTargetDirectory()));
		TableReader reader = new TableReader();
		if (!reader.LoadFile(tablePath))
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077669423), tablePath, reader.Log()));
			return result;
		}
		// A table path is recorded only after it loaded successfully.
		this.GetLoadedFiles().Add(tablePath);
		string productSection = string.Empty;
		string variantSection = string.Empty;
		// All four game types use the same section key for product and variant, so both blocks
		// below can match the same row.
		switch (this.GetSettings().GetGameType())
		{
			case GameType.First:
			case GameType.Second:
			case GameType.Third:
			case GameType.Fourth:
				productSection = ResourceStrings.Get(1077669794);
				variantSection = ResourceStrings.Get(1077669794);
				break;
		}
		int row = 0;
		bool productFound = false;
		bool failed = false;
		// The body runs for row 0 before the count is checked, so an empty table depends on
		// SelectRow(0) returning false.
		do
		{
			if (!reader.SelectRow(row))
			{
				this.ShowError(string.Format(ResourceStrings.Get(1077669713), tablePath, reader.Log()));
				return result;
			}
			if (reader.CurrentKey() == productSection && reader.Mode() == EntryKind.Data)
			{
				// A missing product field stops the loop at once and is reported after it; a
				// non-numeric number makes Convert.ToInt32 throw.
				failed = !reader.TryGetField(ResourceStrings.Get(1077669666), out value);
				if (failed)
				{
					break;
				}
				this.GetSettings().SetProductNumber(Convert.ToInt32(value));
				failed = !reader.TryGetField(ResourceStrings.Get(1077669678), out value);
				if (failed)
				{
					break;
				}
				this.GetSettings().SetProductId(value);
				productFound = true;
			}
			// A missing variant field sets failed but does not stop the loop, and a later product
			// lookup can overwrite it, so failed reflects only the latest lookup.
			if (reader.CurrentKey() == variantSection && reader.Mode() == EntryKind.Data)
			{
				string fieldName = null;
				switch (this.GetSettings().GetGameType())
				{
					case GameType.First:
						fieldName = ResourceStrings.Get(1077662393);
						break;
					case GameType.Second:
					case GameType.Third:
						fieldName = ResourceStrings.Get(1077669082);
						break;
					case GameType.Fourth:
						fieldName = ResourceStrings.Get(1077669062);
						break;
				}
				if (fieldName != null)
				{
					failed = !reader.TryGetField(fieldName, out value);
					if (!failed)
					{
						// Later matching rows overwrite the earlier values here and in the product
						// block, so the last match wins.
						this.GetSettings().SetVariantKey(value);
					}
				}
			}
			row++;
		}
		while (row < reader.Rows().Count);
		if (failed)
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077669713), tablePath, reader.Log()));
			return result;
		}
		if (!productFound)
		{
			this.ShowError(string.Format(ResourceStrings.Get(1077669105), tablePath));
			return result;
		}
		result = true;
		return result;
	}

	public bool TryParseShortArguments()
	{
		bool result = false;
		string value;
		if (this.TryGetArgument(ResourceStrings.Get(1077668990), Environment.CommandLine, out value))
		{
			this.GetSettings().SetFilePath(PathHelper.Paths.WithSeparator(value));
		}
		// A file path is the only required argument in Standard mode.
		if (string.IsNullOrEmpty(this.GetSettings().GetFilePath()))
		{
			this.ShowError(ResourceStrings.Get(1077668973));
			return result;
		}
		// The target is the folder that holds the file, and the root is one level higher. Each is
		// empty when a folder name does not start with its expected prefix.
		this.GetSettings().SetTargetDirectory(this.GetContainingDirectory(this.GetSettings().GetFilePath(), true));
		this.GetSettings().SetRootDirectory(this.GetContainingDirectory(this.GetSettings().GetFilePath(), false));
		if (this.TryGetArgument(ResourceStrings.Get(1077669318), Environment.CommandLine, out value))
		{
			this.GetSettings().SetInstallPath(value);
		}
		if (this.TryGetArgument(ResourceStrings.Get(1077669367), Environment.CommandLine, out value))
		{
			this.GetSettings().SetProductName(value);
		}
		if (this.TryGetArgument(ResourceStrings.Get(1077669350), Environment.CommandLine, out value))
		{
			this.GetSettings().SetGameDirectory(PathHelper.Paths.WithSeparator(value));
		}
		if (this.TryGetArgument(ResourceStrings.Get(1077669267), Environment.CommandLine, out value))
		{
			this.GetSettings().SetVersionText(value);
		}
		decimal version;
		// The version separator is replaced with the current culture's decimal separator, so
		// decimal.TryParse, which also uses the current culture, reads it the same way on any
		// locale.
		if (decimal.TryParse(this.GetSettings().GetVersionText().Replace(ResourceStrings.Get(1077664838), CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator), out version))
		{
			this.GetSettings().SetVersion(version);
		}
		else
		{
			this.ShowError(ResourceStrings.Get(1077669278));
			return result;
		}
		this.GetSettings().SetDirectoryName(PathHelper.Paths.LastSegmentName(this.GetSettings().GetTargetDirectory()));
		this.GetSettings().SetFileName(PathHelper.Paths.LastSegmentName(this.GetSettings().GetFilePath()));
		result = true;
		return result;
	}

	/// <summary>
	/// Finds an opening marker built around the name, then a closing marker built the same way, and
	/// returns the original-case text between them. The name must be upper case to match the
	/// upper-cased command line. Matching quote characters around the value are stripped.
	/// </summary>
	private bool TryGetArgument(string name, string commandLine, out string value)
	{
		value = string.Empty;
		int index = commandLine.ToUpper().IndexOf(string.Format(ResourceStrings.Get(1077669241), name));
		if (index < 0)
		{
			return false;
		}
		// Skips the name plus two marker characters, so for a four-letter name the value starts
		// six characters after the match.
		string rest = commandLine.Substring(index + name.Length + 2);
		index = rest.ToUpper().IndexOf(string.Format(ResourceStrings.Get(1077669221), name));
		if (index < 0)
		{
			return false;
		}
		rest = rest.Substring(0, index);
		if (rest.StartsWith(ResourceStrings.Get(1077671525)) && rest.EndsWith(ResourceStrings.Get(1077671525)))
		{
			value = rest.Substring(1, rest.Length - 2);
		}
		else
		{
			value = rest;
		}
		return true;
	}

	private GameType ParseGameType(string value, out LaunchOption option)
	{
		option = LaunchOption.None;
		// The value is lower-cased first. Two different keys map to Fourth and differ only in the
		// option returned; any other value gives None with option None.
		string key = value.ToLower();
		if (key == ResourceStrings.Get(1077669230))
		{
			return GameType.First;
		}
		if (key == ResourceStrings.Get(1077669144))
		{
			return GameType.Second;
		}
		if (key == ResourceStrings.Get(1077669122))
		{
			return GameType.Third;
		}
		if (key == ResourceStrings.Get(1077669132))
		{
			option = LaunchOption.Variant1;
			return GameType.Fourth;
		}
		if (key == ResourceStrings.Get(1077669174))
		{
			option = LaunchOption.Variant2;
			return GameType.Fourth;
		}
		return GameType.None;
	}

	/// <summary>
	/// Returns an empty string for null, empty, or unexpected paths. Otherwise it returns the
	/// parent folder of the path with a trailing separator, or the grandparent when firstLevel is
	/// false; each level checks a different name prefix.
	/// </summary>
	private string GetContainingDirectory(string path, bool firstLevel)
	{
		string result = string.Empty;
		if (string.IsNullOrEmpty(path))
		{
			return result;
		}
		path = PathHelper.Paths.WithoutSeparator(path.Trim());
		int segmentLength = PathHelper.Paths.LastSegmentLength(path, ResourceStrings.Get(1077671541));
		if (segmentLength == -1)
		{
			return result;
		}
		// The last segment is upper-cased, so the prefix check ignores case.
		if (!path.Substring(path.Length - segmentLength).ToUpper().StartsWith(ResourceStrings.Get(1077669152)))
		{
			return result;
		}
		string directory = PathHelper.Paths.WithSeparator(path.Substring(0, path.Length - segmentLength));
		if (firstLevel)
		{
			return directory;
		}
		directory = PathHelper.Paths.WithoutSeparator(directory.Trim());
		segmentLength = PathHelper.Paths.LastSegmentLength(directory, ResourceStrings.Get(1077671541));
		if (segmentLength == -1)
		{
			return result;
		}
		if (!directory.Substring(directory.Length - segmentLength).ToUpper().StartsWith(ResourceStrings.Get(1077669162)))
		{
			return result;
		}
		return PathHelper.Paths.WithSeparator(directory.Substring(0, directory.Length - segmentLength));
	}

	internal sealed partial class LaunchSettings
	{
		private string targetDirectory;

		private string filePath;

		private string installPath;

		private string productName;

		private string versionText;

		/// <summary>
		/// Set either by InstallLocator or by parsing the version text, depending on the mode.
		/// </summary>
		private decimal version;

		private string gameDirectory;

		private string rootDirectory;

		private string directoryName;

		private string fileName;

		/// <summary>
		/// Comes from the table in Extended mode; Run then overwrites it with the resolved record's
		/// Id.
		/// </summary>
		private int productNumber;

		private string recordName;

		private string recordKey;

		private GameType gameType;

		private LaunchOption launchOption;

		private string variantKey;

		private string productId;

		private string scriptValue;

		/// <summary>
		/// Run sets this field and the three after it, in that order; each depends on the one
		/// before.
		/// </summary>
		private Session session;

		private ShortcutInfo database;

		private RecordStore recordStore;

		private RecordEntry recordEntry;
	}
}
