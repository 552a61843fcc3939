using System;

internal static class Program
{
	[STAThread]
	private static void Main()
	{
		Launcher launcher = new Launcher();
		launcher.Initialize();
		if (launcher.Run(IntPtr.Zero))
		{
			new DatabaseInstaller(launcher).Run();
		}
	}
}
