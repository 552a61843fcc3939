using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
///   Installs the default entries and their settings into the database.
/// </summary>
internal sealed class DatabaseInstaller
{
	private Launcher host;
	private readonly string primaryTag = ResourceStrings.Get(1077666039);
	private readonly string secondaryTag = ResourceStrings.Get(1077665954);

	public DatabaseInstaller(Launcher host)
	{
		this.SetHost(host);
	}

	public Launcher Host()
	{
		return this.host;
	}

	public void SetHost(Launcher value)
	{
		this.host = value;
	}

	public bool Run()
	{
		bool result = false;
		this.Host().ShowStatus(ResourceStrings.Get(1077672550), false);
		this.Host().GetSettings().BeginUpdate();
		result = this.Install();
		this.Host().GetSettings().EndUpdate();
		this.Host().HideStatus();
		return result;
	}

	private bool Install()
	{
		bool result = false;
		if (!this.CopyDatabaseFiles())
		{
			return result;
		}
		if (!this.RemoveEntries(true))
		{
			return result;
		}
		if (!this.InsertEntries())
		{
			return result;
		}
		result = true;
		return result;
	}

	private bool InsertEntries()
	{
		bool result = false;
		int lastId = 0;
		ParameterSet parameters = null;
		QueryOptions options = new QueryOptions();
		options.AddColumn(ResourceStrings.Get(1077660489), QueryFlag.Maximum);
		Cursor cursor = PathResolver.Select(this.Host().GetSettings().GetDatabase(), ResourceStrings.Get(1077665872), null, null, options, 0, -1);
		if (cursor != null)
		{
			lastId = cursor.Field(ResourceStrings.Get(1077660489)).ToInt32();
			if (lastId < 0)
			{
				lastId = 0;
			}
		}
		Dictionary<int, string> entries = new Dictionary<int, string>();
		entries.Add(11, ResourceStrings.Get(1077665859));
		entries.Add(514, ResourceStrings.Get(1077665859));
		entries.Add(518, ResourceStrings.Get(1077665859));
		entries.Add(519, ResourceStrings.Get(1077665859));
		entries.Add(52, ResourceStrings.Get(1077665869));
		entries.Add(521, ResourceStrings.Get(1077665869));
		entries.Add(525, ResourceStrings.Get(1077665869));
		entries.Add(526, ResourceStrings.Get(1077665869));
		entries.Add(56, ResourceStrings.Get(1077665911));
		entries.Add(528, ResourceStrings.Get(1077665911));
		entries.Add(57, ResourceStrings.Get(1077665911));
		entries.Add(529, ResourceStrings.Get(1077665911));
		entries.Add(55, ResourceStrings.Get(1077665911));
		entries.Add(527, ResourceStrings.Get(1077665911));
		entries.Add(239, ResourceStrings.Get(1077665911));
		entries.Add(533, ResourceStrings.Get(1077665911));
		entries.Add(190, ResourceStrings.Get(1077665911));
		entries.Add(532, ResourceStrings.Get(1077665911));
		entries.Add(58, ResourceStrings.Get(1077665911));
		entries.Add(530, ResourceStrings.Get(1077665911));
		entries.Add(59, ResourceStrings.Get(1077665911));
		entries.Add(531, ResourceStrings.Get(1077665911));
		entries.Add(161, ResourceStrings.Get(1077665889));
		entries.Add(535, ResourceStrings.Get(1077665889));
		entries.Add(160, ResourceStrings.Get(1077665899));
		entries.Add(534, ResourceStrings.Get(1077665899));
		this.Host().GetSettings().GetDatabase().BeginTransaction();
		foreach (KeyValuePair<int, string> entry in entries)
		{
			int id = lastId + 1;
			parameters = new ParameterSet();
			parameters.Add(ResourceStrings.Get(1077660489), ValueFactory.FromInt(id));
			parameters.Add(ResourceStrings.Get(1077665813), ValueFactory.FromString(this.primaryTag));
			parameters.Add(ResourceStrings.Get(1077665793), ValueFactory.FromString(ResourceStrings.Get(1077665806)));
			parameters.Add(ResourceStrings.Get(1077665848), ValueFactory.FromInt(entry.Key));
			parameters.Add(ResourceStrings.Get(1077665830), ValueFactory.FromString(string.Empty));
			parameters.Add(ResourceStrings.Get(1077666263), ValueFactory.FromString(this.secondaryTag));
			try
			{
				this.Host().GetSettings().GetDatabase().Insert(ResourceStrings.Get(1077665872), parameters);
			}
			catch (Exception ex)
			{
				this.Host().ShowError(string.Format(ResourceStrings.Get(1077666243), ex.Message));
				this.Host().GetSettings().GetDatabase().RollbackTransaction();
				return result;
			}
			if (!this.InsertSettings(id.ToString(), entry.Value))
			{
				return result;
			}
			lastId = id;
		}
		try
		{
			this.Host().GetSettings().GetDatabase().CommitTransaction();
		}
		catch (Exception ex)
		{
			this.Host().ShowError(string.Format(ResourceStrings.Get(1077666114), ex.Message));
			this.Host().GetSettings().GetDatabase().RollbackTransaction();
			return result;
		}
		result = true;
		return result;
	}

	private bool InsertSettings(string id, string value)
	{
		string name, type, data;
		ParameterSet parameters;
		bool result = false;
		if (!this.DeleteSettings(id, false))
		{
			this.Host().GetSettings().GetDatabase().RollbackTransaction();
			return result;
		}
		name = string.Empty;
		type = string.Empty;
		data = string.Empty;
		for (int i = 1; i <= 8; i++)
		{
			switch (i)
			{
				case 1:
					name = ResourceStrings.Get(1077667579);
					type = ResourceStrings.Get(1077667567);
					data = ResourceStrings.Get(1077662393);
					break;
				case 2:
					name = ResourceStrings.Get(1077667479);
					type = ResourceStrings.Get(1077667567);
					data = ResourceStrings.Get(1077662369);
					break;
				case 3:
					name = ResourceStrings.Get(1077667465);
					type = ResourceStrings.Get(1077661397);
					data = string.Format(ResourceStrings.Get(1077667510), this.Host().GetBaseDirectory() + ResourceStrings.Get(1077667357), value);
					break;
				case 4:
					name = ResourceStrings.Get(1077667342);
					type = ResourceStrings.Get(1077661397);
					data = ResourceStrings.Get(1077667365);
					break;
				case 5:
					name = ResourceStrings.Get(1077667789);
					type = ResourceStrings.Get(1077667567);
					data = ResourceStrings.Get(1077662393);
					break;
				case 6:
					name = ResourceStrings.Get(1077667838);
					type = ResourceStrings.Get(1077661397);
					data = string.Empty;
					break;
				case 7:
					name = ResourceStrings.Get(1077667736);
					type = ResourceStrings.Get(1077667567);
					data = ResourceStrings.Get(1077662393);
					break;
				case 8:
					name = ResourceStrings.Get(1077667723);
					type = ResourceStrings.Get(1077667567);
					data = ResourceStrings.Get(1077662393);
					break;
			}
			parameters = new ParameterSet();
			parameters.Add(ResourceStrings.Get(1077667746), ValueFactory.FromString(id));
			parameters.Add(ResourceStrings.Get(1077667667), ValueFactory.FromString(name));
			parameters.Add(ResourceStrings.Get(1077667648), ValueFactory.FromString(type));
			parameters.Add(ResourceStrings.Get(1077667662), ValueFactory.FromString(data));
			try
			{
				this.Host().GetSettings().GetDatabase().Insert(ResourceStrings.Get(1077667706), parameters);
			}
			catch (Exception ex)
			{
				this.Host().ShowError(string.Format(ResourceStrings.Get(1077667691), ex.Message));
				this.Host().GetSettings().GetDatabase().RollbackTransaction();
				return result;
			}
		}
		result = true;
		return result;
	}

	private bool RemoveEntries(bool useTransaction)
	{
		bool result = false;
		ShortcutInfo database = this.Host().GetSettings().GetDatabase();
		string table = ResourceStrings.Get(1077667046);
		string[] filters = new string[2];
		filters[0] = string.Format(ResourceStrings.Get(1077666969), this.secondaryTag);
		filters[1] = string.Format(ResourceStrings.Get(1077666957), this.primaryTag);
		Cursor cursor = PathResolver.Select(database, table, PathResolver.ParamBuilder.Combine(filters), null, null, 0, -1);
		if (cursor != null)
		{
			if (useTransaction)
			{
				this.Host().GetSettings().GetDatabase().BeginTransaction();
			}
			do
			{
				int id = cursor.Field(ResourceStrings.Get(1077660489)).ToInt32();
				if (!this.DeleteSettings(id.ToString(), false))
				{
					if (useTransaction)
					{
						this.Host().GetSettings().GetDatabase().RollbackTransaction();
					}
					return result;
				}
				try
				{
					string[] condition = new string[1];
					condition[0] = string.Format(ResourceStrings.Get(1077666977), cursor.Field(ResourceStrings.Get(1077660489)).ToInt32());
					this.Host().GetSettings().GetDatabase().Delete(ResourceStrings.Get(1077667046), PathResolver.ParamBuilder.Combine(condition));
				}
				catch (Exception ex)
				{
					this.Host().ShowError(string.Format(ResourceStrings.Get(1077666990), ex.Message));
					if (useTransaction)
					{
						this.Host().GetSettings().GetDatabase().RollbackTransaction();
					}
					return result;
				}
			}
			while (cursor.MoveNext());
			if (useTransaction)
			{
				try
				{
					this.Host().GetSettings().GetDatabase().CommitTransaction();
				}
				catch (Exception ex)
				{
					this.Host().ShowError(string.Format(ResourceStrings.Get(1077666114), ex.Message));
					this.Host().GetSettings().GetDatabase().RollbackTransaction();
					return result;
				}
			}
		}
		result = true;
		return result;
	}

	private bool DeleteSettings(string id, bool useTransaction)
	{
		bool result = false;
		if (useTransaction)
		{
			this.Host().GetSettings().GetDatabase().BeginTransaction();
		}
		try
		{
			string[] condition = new string[1];
			condition[0] = string.Format(ResourceStrings.Get(1077666859), id);
			this.Host().GetSettings().GetDatabase().Delete(ResourceStrings.Get(1077667706), PathResolver.ParamBuilder.Combine(condition));
		}
		catch (Exception ex)
		{
			this.Host().ShowError(string.Format(ResourceStrings.Get(1077667264), ex.Message));
			if (useTransaction)
			{
				this.Host().GetSettings().GetDatabase().RollbackTransaction();
			}
			return result;
		}
		if (useTransaction)
		{
			try
			{
				this.Host().GetSettings().GetDatabase().CommitTransaction();
			}
			catch (Exception ex)
			{
				this.Host().ShowError(string.Format(ResourceStrings.Get(1077667161), ex.Message));
				this.Host().GetSettings().GetDatabase().RollbackTransaction();
				return result;
			}
		}
		result = true;
		return result;
	}

	private bool CopyDatabaseFiles()
	{
		bool result = false;
		string path = this.Host().GetSettings().GetDataDirectory() + ResourceStrings.Get(1077667046);
		if (!File.Exists(path + ResourceStrings.Get(1077668564)))
		{
			FileCopier copier = new FileCopier(this.Host().GetMainFilePath() + ResourceStrings.Get(1077668545), this.Host().GetSettings().GetDataDirectory());
			if (!copier.Copy())
			{
				this.Host().ShowError(string.Format(ResourceStrings.Get(1077668558), this.Host().GetMainFilePath() + ResourceStrings.Get(1077668545), copier.LastError()));
				return result;
			}
		}
		path = this.Host().GetSettings().GetDataDirectory() + ResourceStrings.Get(1077667706);
		if (!File.Exists(path + ResourceStrings.Get(1077668564)))
		{
			FileCopier copier = new FileCopier(this.Host().GetMainFilePath() + ResourceStrings.Get(1077668527), this.Host().GetSettings().GetDataDirectory());
			if (!copier.Copy())
			{
				this.Host().ShowError(string.Format(ResourceStrings.Get(1077668558), this.Host().GetMainFilePath() + ResourceStrings.Get(1077668527), copier.LastError()));
				return result;
			}
		}
		result = true;
		return result;
	}
}
