/// <summary>
///   What the launcher was started with, and what it found.
/// </summary>
internal sealed partial class Launcher
{
	internal sealed partial class LaunchSettings
	{
		private bool wasReadOnly;

		/// <summary>
		/// Every string field starts empty rather than null, so its getter yields empty until it is
		/// set.
		/// </summary>
		public LaunchSettings()
		{
			this.targetDirectory = string.Empty;
			this.filePath = string.Empty;
			this.installPath = string.Empty;
			this.productName = string.Empty;
			this.versionText = string.Empty;
			this.gameDirectory = string.Empty;
			this.rootDirectory = string.Empty;
			this.directoryName = string.Empty;
			this.fileName = string.Empty;
			this.recordName = string.Empty;
			this.recordKey = string.Empty;
			this.variantKey = string.Empty;
			this.productId = string.Empty;
			this.scriptValue = string.Empty;
		}

		public string GetTargetDirectory()
		{
			return this.targetDirectory;
		}

		public void SetTargetDirectory(string value)
		{
			this.targetDirectory = value;
		}

		public string GetFilePath()
		{
			return this.filePath;
		}

		public void SetFilePath(string value)
		{
			this.filePath = value;
		}

		public string GetInstallPath()
		{
			return this.installPath;
		}

		public void SetInstallPath(string value)
		{
			this.installPath = value;
		}

		public void SetProductName(string value)
		{
			this.productName = value;
		}

		public string GetVersionText()
		{
			return this.versionText;
		}

		public void SetVersionText(string value)
		{
			this.versionText = value;
		}

		public string GetGameDirectory()
		{
			return this.gameDirectory;
		}

		public void SetGameDirectory(string value)
		{
			this.gameDirectory = value;
		}

		public string GetRootDirectory()
		{
			return this.rootDirectory;
		}

		public void SetRootDirectory(string value)
		{
			this.rootDirectory = value;
		}

		public string GetDirectoryName()
		{
			return this.directoryName;
		}

		public void SetDirectoryName(string value)
		{
			this.directoryName = value;
		}

		public string GetFileName()
		{
			return this.fileName;
		}

		public void SetFileName(string value)
		{
			this.fileName = value;
		}

		public void SetRecordName(string value)
		{
			this.recordName = value;
		}

		public void SetRecordKey(string value)
		{
			this.recordKey = value;
		}

		public void SetVariantKey(string value)
		{
			this.variantKey = value;
		}

		public string GetProductId()
		{
			return this.productId;
		}

		public void SetProductId(string value)
		{
			this.productId = value;
		}

		public void SetScriptValue(string value)
		{
			this.scriptValue = value;
		}

		public void SetVersion(decimal value)
		{
			this.version = value;
		}

		public void SetProductNumber(int value)
		{
			this.productNumber = value;
		}

		public int GetProductNumber()
		{
			return this.productNumber;
		}

		public void SetGameType(GameType value)
		{
			this.gameType = value;
		}

		public GameType GetGameType()
		{
			return this.gameType;
		}

		public void SetLaunchOption(LaunchOption value)
		{
			this.launchOption = value;
		}

		public void SetSession(Session value)
		{
			this.session = value;
		}

		public Session GetSession()
		{
			return this.session;
		}

		public void SetDatabase(ShortcutInfo value)
		{
			this.database = value;
		}

		public ShortcutInfo GetDatabase()
		{
			return this.database;
		}

		public void SetRecordStore(RecordStore value)
		{
			this.recordStore = value;
		}

		public RecordStore GetRecordStore()
		{
			return this.recordStore;
		}

		public void SetRecordEntry(RecordEntry value)
		{
			this.recordEntry = value;
		}

		public RecordEntry GetRecordEntry()
		{
			return this.recordEntry;
		}

		/// <summary>
		/// Requires SetDatabase first. The value is null until the database has opened a directory
		/// successfully.
		/// </summary>
		public string GetDataDirectory()
		{
			return this.GetDatabase().GetDataDirectory();
		}

		/// <summary>
		///   Lifts the database's read-only flag for the install.
		/// </summary>
		public void BeginUpdate()
		{
			// Saved so that EndUpdate can put back the earlier state. A second BeginUpdate before
			// EndUpdate overwrites the saved value with false, and the flag then stays lifted.
			this.wasReadOnly = this.GetDatabase().ReadOnly;
			this.GetDatabase().ReadOnly = false;
		}

		/// <summary>
		/// Restores the flag saved by the last BeginUpdate. Without any BeginUpdate, the saved
		/// value is false.
		/// </summary>
		public void EndUpdate()
		{
			this.GetDatabase().ReadOnly = this.wasReadOnly;
		}
	}
}
