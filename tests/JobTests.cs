using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
///   The built program run as a user runs it, under mono, on a host made in a temp folder.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// A fresh folder for each test instance, so runs never share a root. Dispose removes it.
	/// </summary>
	private readonly string home = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(this.home))
		{
			Directory.Delete(this.home, true);
		}
	}

	/// <summary>
	///   A host root with a folder GAMES1 of two files, and a data directory holding the database's info file.
	/// </summary>
	private string MakeRoot(string dataDirectory, string databaseId)
	{
		string root = Path.Combine(this.home, "root");
		Directory.CreateDirectory(Path.Combine(root, "GAMES1"));
		File.WriteAllText(Path.Combine(root, "GAMES1", "GAME_A.dat"), string.Empty);
		File.WriteAllText(Path.Combine(root, "GAMES1", "GAME_B.dat"), string.Empty);
		Directory.CreateDirectory(dataDirectory);
		File.WriteAllText(Path.Combine(dataDirectory, "Database.ini"), "[Database]\nId=" + databaseId + "\nName=Test\n");
		return root;
	}

	private string[] ExtendedArguments(string root, string productId)
	{
		string game = Path.Combine(this.home, "game");
		Directory.CreateDirectory(game);
		File.WriteAllText(Path.Combine(game, "Game.ini"), "[Game]\nRoot=" + root + "\nVersion=2.1\n");
		string table = Path.Combine(this.home, "table.csv");
		File.WriteAllText(table, "PRODUCT;1;NUMBER;ID;1;2;4\nPRODUCT;0;2;" + productId + ";a;b;c\n");
		// Each value is wrapped in its tag pair, the form in which the launcher takes its
		// arguments.
		return new[] { "[TABLE]" + table + "[/TABLE]", "[GAME]" + game + "[/GAME]", "[TARGET]" + Path.Combine(root, "GAMES1") + "[/TARGET]", "[TYPE]first[/TYPE]" };
	}

	/// <summary>
	///   Runs the launcher; true when it ended by itself (an error box keeps it waiting).
	/// </summary>
	private static bool Run(int seconds, params string[] arguments)
	{
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Launcher.exe");
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", arguments.Select(a => "\"" + a + "\"")));
		start.UseShellExecute = false;
		using (Process process = Process.Start(start))
		{
			// The exit code is checked only for runs that end. A run still open at the timeout is
			// killed and gives false.
			if (process.WaitForExit(seconds * 1000))
			{
				Assert.Equal(0, process.ExitCode);
				return true;
			}
			process.Kill();
			return false;
		}
	}

	internal static DataTable Table(string dataDirectory, string name)
	{
		DataTable table = new DataTable();
		table.ReadXml(Path.Combine(dataDirectory, name + ".xml"));
		return table;
	}

	[Fact]
	public void LaunchForAFileInstallsIntoItsDatabase()
	{
		string data = Path.Combine(this.home, "root", "Data");
		string root = this.MakeRoot(data, "DB1");
		Assert.True(Run(60, "[FILE]" + Path.Combine(root, "GAMES1", "GAME_B.dat") + "[/FILE]", "[VERSION]1.5[/VERSION]"));
		Assert.Equal(26, Table(data, "Entries").Rows.Count);
		// The launcher stores its own quoted path followed by the type argument.
		Assert.Contains(Table(data, "Settings").Rows.Cast<DataRow>(), row => (string)row["Value"] == "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Launcher.exe") + "\" [TYPE]first[/TYPE]");
	}

	[Fact]
	public void LaunchWithAVersionThatIsNoNumberStopsAtItsErrorBox()
	{
		string data = Path.Combine(this.home, "root", "Data");
		string root = this.MakeRoot(data, "DB1");
		// A version that is not a number stops at an error box. The 8-second run is therefore
		// killed, and no Entries table is written.
		Assert.False(Run(8, "[FILE]" + Path.Combine(root, "GAMES1", "GAME_B.dat") + "[/FILE]", "[VERSION]one[/VERSION]"));
		Assert.False(File.Exists(Path.Combine(data, "Entries.xml")));
	}

	[Fact]
	public void ConfigureFromAProductTable()
	{
		string data = Path.Combine(this.home, "root", "Data");
		string root = this.MakeRoot(data, "DB1");
		Assert.True(Run(60, this.ExtendedArguments(root, "DB1")));
		Assert.Equal(26, Table(data, "Entries").Rows.Count);
	}

	[Fact]
	public void ExtendedRunOpensTheRememberedDataDirectory()
	{
		// A fresh id, so that no directory remembered by an earlier run can match it.
		string id = "DB" + Guid.NewGuid().ToString("N");
		// The data folder lies outside root/Data, so only the remembered directory leads the
		// launcher to it.
		string data = Path.Combine(this.home, "elsewhere");
		string root = this.MakeRoot(data, id);
		ConfigStore config = new ConfigStore();
		Assert.True(config.Open());
		config.SetDirectory(id, data);
		config.Save();
		Assert.True(Run(60, this.ExtendedArguments(root, id)));
		Assert.Equal(26, Table(data, "Entries").Rows.Count);
	}

	[Fact]
	public void InstallRunTwiceKeepsOneSetAndOtherEntries()
	{
		string data = Path.Combine(this.home, "root", "Data");
		string root = this.MakeRoot(data, "DB1");
		// Takes the schema of the Entries table from Tables/Entries.xml beside the launcher.
		DataTable entries = Table(AppDomain.CurrentDomain.BaseDirectory, "Tables/Entries");
		// A foreign entry with id 40, which reinstalling must keep.
		entries.Rows.Add(40, "OTHER", "Program", 7, string.Empty, "MINE");
		entries.WriteXml(Path.Combine(data, "Entries.xml"), XmlWriteMode.WriteSchema);
		string file = "[FILE]" + Path.Combine(root, "GAMES1", "GAME_A.dat") + "[/FILE]";
		Assert.True(Run(60, file, "[VERSION]1.5[/VERSION]"));
		Assert.True(Run(60, file, "[VERSION]1.5[/VERSION]"));
		int[] ids = Table(data, "Entries").Rows.Cast<DataRow>().Select(row => (int)row["Id"]).OrderBy(id => id).ToArray();
		// 40 plus the 26 installed entries gives ids 40 through 66, 27 in all. The second run
		// replaced the first set rather than adding another.
		Assert.Equal(Enumerable.Range(40, 27), ids);
		Assert.Equal(208, Table(data, "Settings").Rows.Count);
	}
}
