using System.Diagnostics;

/// <summary>
///   The launcher's session with the host installed in a root folder.
/// </summary>
internal sealed class Session
{
	internal enum SessionState
	{
		Started
	}

	private string rootDirectory;
	private RecordService service;

	/// <summary>
	///   Records the state of the session.
	/// </summary>
	public void Report(string text, string source, SessionState state)
	{
		Trace.WriteLine(state + ": " + text, source);
	}

	/// <summary>
	///   Attaches to the host installed in the given root folder.
	/// </summary>
	public void Attach(string rootDirectory)
	{
		// Must run before CreateDatabase and CreateRecordStore, or they get a null root and
		// service.
		this.rootDirectory = rootDirectory;
		this.service = new RecordService(rootDirectory);
	}

	public ShortcutInfo CreateDatabase()
	{
		return new ShortcutInfo(this.rootDirectory);
	}

	public RecordStore CreateRecordStore()
	{
		RecordStore result = new RecordStore();
		// Every store made here shares the session's single service.
		result.SetService(this.service);
		return result;
	}
}
