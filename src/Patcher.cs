internal sealed class Patcher
{
	private Launcher host;

	public Patcher(Launcher host)
	{
		this.host = host;
	}
}
