/// <summary>
///   What the launcher was started with, and what it found.
/// </summary>
internal sealed partial class Launcher
{
	internal sealed partial class LaunchSettings
	{
		private bool wasReadOnly;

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

		public string js()
		{
			return this.targetDirectory;
		}

		public void js(string value)
		{
			this.targetDirectory = value;
		}

		public string jt()
		{
			return this.filePath;
		}

		public void jt(string value)
		{
			this.filePath = value;
		}

		public string ju()
		{
			return this.installPath;
		}

		public void ju(string value)
		{
			this.installPath = value;
		}

		public void jv(string value)
		{
			this.productName = value;
		}

		public string jw()
		{
			return this.versionText;
		}

		public void jw(string value)
		{
			this.versionText = value;
		}

		public string jx()
		{
			return this.gameDirectory;
		}

		public void jx(string value)
		{
			this.gameDirectory = value;
		}

		public string jy()
		{
			return this.rootDirectory;
		}

		public void jy(string value)
		{
			this.rootDirectory = value;
		}

		public string jz()
		{
			return this.directoryName;
		}

		public void jz(string value)
		{
			this.directoryName = value;
		}

		public string ka()
		{
			return this.fileName;
		}

		public void ka(string value)
		{
			this.fileName = value;
		}

		public void kb(string value)
		{
			this.recordName = value;
		}

		public void kc(string value)
		{
			this.recordKey = value;
		}

		public void kd(string value)
		{
			this.variantKey = value;
		}

		public string ke()
		{
			return this.productId;
		}

		public void ke(string value)
		{
			this.productId = value;
		}

		public void kf(string value)
		{
			this.scriptValue = value;
		}

		public void js(decimal value)
		{
			this.version = value;
		}

		public void js(int value)
		{
			this.productNumber = value;
		}

		public int vu()
		{
			return this.productNumber;
		}

		public void js(GameType value)
		{
			this.gameType = value;
		}

		public GameType vv()
		{
			return this.gameType;
		}

		public void js(LaunchOption value)
		{
			this.launchOption = value;
		}

		public void js(Session value)
		{
			this.session = value;
		}

		public Session vx()
		{
			return this.session;
		}

		public void js(ShortcutInfo value)
		{
			this.shortcut = value;
		}

		public ShortcutInfo vy()
		{
			return this.shortcut;
		}

		public void js(RecordStore value)
		{
			this.recordStore = value;
		}

		public RecordStore vz()
		{
			return this.recordStore;
		}

		public void js(RecordEntry value)
		{
			this.recordEntry = value;
		}

		public RecordEntry wa()
		{
			return this.recordEntry;
		}

		public ShortcutInfo GetDatabase()
		{
			return this.vy();
		}

		public string GetDataDirectory()
		{
			return this.vy().GetDataDirectory();
		}

		/// <summary>
		///   Lifts the database's read-only flag for the install.
		/// </summary>
		public void BeginUpdate()
		{
			this.wasReadOnly = this.vy().ReadOnly;
			this.vy().ReadOnly = false;
		}

		public void EndUpdate()
		{
			this.vy().ReadOnly = this.wasReadOnly;
		}
	}
}
