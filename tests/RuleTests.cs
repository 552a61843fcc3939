using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class RuleTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own empty folder and tests
	/// running in parallel never share files.
	/// </summary>
	private readonly string home = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));

	public RuleTests()
	{
		Directory.CreateDirectory(this.home);
	}

	public void Dispose()
	{
		Directory.Delete(this.home, true);
	}

	[Fact]
	public void PathPickerBrowseButtonNotifiesSubscribers()
	{
		using (Form form = new Form())
		{
			PathPicker picker = new PathPicker();
			form.Controls.Add(picker);
			// PerformClick does nothing on a button that cannot be selected, and it cannot be
			// selected until its form is visible.
			form.Show();
			object sender = null;
			picker.AddChanged((s, e) => sender = s);
			picker.BrowseButton.PerformClick();
			Assert.Same(picker, sender);
		}
	}

	[Fact]
	public void TableReaderReadsHeaderAndDataRows()
	{
		string path = Path.Combine(this.home, "table.csv");
		// Row 0 is the header, row 1 has a quoted field that keeps its semicolon, rows 2 and 3
		// must be refused, and row 4 stops before the ID column.
		File.WriteAllText(path, "PRODUCT;1;NUMBER;ID\nPRODUCT;0;7;\"A;B\"\nPRODUCT;2;x\nBROKEN\nPRODUCT;0;8\n");
		TableReader reader = new TableReader();
		using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			// another reader holds the table open: reading it needs no write access
			Assert.True(reader.LoadFile(path));
		}
		Assert.True(reader.SelectRow(0));
		Assert.Equal(EntryKind.Header, reader.Mode());
		Assert.True(reader.SelectRow(1));
		string value;
		Assert.True(reader.TryGetField("ID", out value));
		Assert.Equal("A;B", value);
		Assert.False(reader.TryGetField("NAME", out value));
		Assert.False(reader.SelectRow(2));
		Assert.False(reader.SelectRow(3));
		Assert.True(reader.SelectRow(4));
		// Row 4 holds only three fields, so the header's fourth column has no value.
		Assert.False(reader.TryGetField("ID", out value));
		Assert.False(new TableReader().LoadFile(Path.Combine(this.home, "missing.csv")));
	}

	[Fact]
	public void PathHelperSplitsSegments()
	{
		string sep = Path.DirectorySeparatorChar.ToString();
		string dir = sep + "root" + sep + "GAMES1";
		Assert.Equal(dir + sep, PathHelper.Paths.WithSeparator(dir));
		Assert.Equal(dir + sep, PathHelper.Paths.WithSeparator(dir + sep));
		Assert.Equal(string.Empty, PathHelper.Paths.WithSeparator(string.Empty));
		// "GAMES1" is 6 characters; a path with no separator gives -1.
		Assert.Equal(6, PathHelper.Paths.LastSegmentLength(dir, sep));
		Assert.Equal(-1, PathHelper.Paths.LastSegmentLength("GAMES1", sep));
		Assert.Equal(dir, PathHelper.Paths.WithoutSeparator(dir + sep));
		Assert.Equal("GAMES1", PathHelper.Paths.LastSegmentName(dir + sep));
	}

	[Fact]
	public void XmlSettingsReadsBackWhatItSaved()
	{
		string path = Path.Combine(this.home, "settings.xml");
		XmlSettings settings = new XmlSettings(path, null, false, true);
		settings.SetString("directories", "DB1", "/data", true);
		// A fresh instance reads the file again, so this proves the value was written to disk.
		Assert.Equal("/data", new XmlSettings(path, null, false, true).GetString("directories", "DB1", string.Empty));
		Assert.Equal("none", new XmlSettings(path, null, false, true).GetString("directories", "DB2", "none"));
	}

	/// <summary>
	///   A database opened in a data directory holding the two table templates.
	/// </summary>
	private ShortcutInfo OpenDatabase()
	{
		File.WriteAllText(Path.Combine(this.home, "Database.ini"), "[Database]\nId=DB1\nName=Test\n");
		foreach (string table in new[] { "Entries.xml", "Settings.xml" })
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tables", table), Path.Combine(this.home, table));
		}
		ShortcutInfo database = new ShortcutInfo(this.home);
		database.Initialize();
		Assert.True(database.OpenDirectory(this.home));
		Assert.Equal("DB1", database.GetInfo().Id);
		return database;
	}

	private static int Maximum(ShortcutInfo database, string filter)
	{
		QueryOptions options = new QueryOptions();
		options.AddColumn("Id", QueryFlag.Maximum);
		return PathResolver.Select(database, "Entries", filter, null, options, 0, -1).Field("Id").ToInt32();
	}

	private static void InsertEntry(ShortcutInfo database, int id, string tag)
	{
		ParameterSet parameters = new ParameterSet();
		parameters.Add("Id", ValueFactory.FromInt(id));
		parameters.Add("Tag", ValueFactory.FromString(tag));
		database.Insert("Entries", parameters);
	}

	[Fact]
	public void DatabaseFiltersAndFindsTheMaximum()
	{
		ShortcutInfo database = this.OpenDatabase();
		// An empty table reports -1 as its maximum.
		Assert.Equal(-1, Maximum(database, null));
		InsertEntry(database, 3, "A");
		InsertEntry(database, 9, "B");
		InsertEntry(database, 5, "A");
		Assert.Equal(9, Maximum(database, null));
		Assert.Equal(5, Maximum(database, "Tag = 'A'"));
		Cursor cursor = PathResolver.Select(database, "Entries", PathResolver.ParamBuilder.Combine(new[] { "Tag = 'A'", "Id > 3" }), null, null, 0, -1);
		Assert.Equal(5, cursor.Field("Id").ToInt32());
		Assert.False(cursor.MoveNext());
		// A filter that matches nothing gives null, not an empty cursor.
		Assert.Null(PathResolver.Select(database, "Entries", "Tag = 'C'", null, null, 0, -1));
	}

	[Fact]
	public void RolledBackTransactionLeavesTheTableFile()
	{
		ShortcutInfo database = this.OpenDatabase();
		InsertEntry(database, 1, "A");
		string before = File.ReadAllText(Path.Combine(this.home, "Entries.xml"));
		database.BeginTransaction();
		InsertEntry(database, 2, "A");
		database.Delete("Entries", "Id = 1");
		// Changes inside the transaction are already visible to queries.
		Assert.Equal(2, Maximum(database, null));
		database.RollbackTransaction();
		// After rollback the table file is byte-for-byte what it was before the transaction.
		Assert.Equal(before, File.ReadAllText(Path.Combine(this.home, "Entries.xml")));
		Assert.Equal(1, Maximum(database, null));
	}

	[Fact]
	public void ReadOnlyDatabaseRefusesInsert()
	{
		ShortcutInfo database = this.OpenDatabase();
		database.ReadOnly = true;
		Assert.Throws<InvalidOperationException>(() => InsertEntry(database, 1, "A"));
		// The refused insert left no row behind.
		Assert.Equal(-1, Maximum(database, null));
	}
}
