using System.IO;

/// <summary>
///   Helpers for paths split by the directory separator.
/// </summary>
internal static class PathHelper
{
	internal static class cj
	{
		private static readonly string separator = Path.DirectorySeparatorChar.ToString();

		/// <summary>
		///   The path with a trailing separator; an empty path stays empty.
		/// </summary>
		public static string sm(string path)
		{
			if (string.IsNullOrEmpty(path) || path.EndsWith(cj.separator))
			{
				return path;
			}
			return path + cj.separator;
		}

		/// <summary>
		///   The length of the last segment after the separator, -1 when there is none.
		/// </summary>
		public static int sm(string path, string separator)
		{
			int index = path.LastIndexOf(separator);
			if (index < 0)
			{
				return -1;
			}
			return path.Length - index - separator.Length;
		}

		/// <summary>
		///   The path without a trailing separator.
		/// </summary>
		public static string sn(string path)
		{
			if (path.EndsWith(cj.separator))
			{
				return path.Substring(0, path.Length - cj.separator.Length);
			}
			return path;
		}

		/// <summary>
		///   The name of the last segment, a trailing separator ignored.
		/// </summary>
		public static string so(string path)
		{
			return Path.GetFileName(cj.sn(path));
		}
	}
}
