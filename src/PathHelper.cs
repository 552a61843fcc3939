using System.IO;

/// <summary>
///   Helpers for paths split by the directory separator.
/// </summary>
internal static class PathHelper
{
	internal static class Paths
	{
		private static readonly string separator = Path.DirectorySeparatorChar.ToString();

		/// <summary>
		///   The path with a trailing separator; an empty path stays empty.
		/// </summary>
		public static string WithSeparator(string path)
		{
			// A path already ending in the separator is returned as it is. With '\', both "C:\a"
			// and "C:\a\" give "C:\a\".
			if (string.IsNullOrEmpty(path) || path.EndsWith(Paths.separator))
			{
				return path;
			}
			return path + Paths.separator;
		}

		/// <summary>
		///   The length of the last segment after the separator, -1 when there is none.
		/// </summary>
		public static int LastSegmentLength(string path, string separator)
		{
			int index = path.LastIndexOf(separator);
			if (index < 0)
			{
				return -1;
			}
			// Counts the characters after the last separator. For "a\bc" with "\", index 1 gives 4
			// - 1 - 1 = 2. A trailing separator gives 0.
			return path.Length - index - separator.Length;
		}

		/// <summary>
		///   The path without a trailing separator.
		/// </summary>
		public static string WithoutSeparator(string path)
		{
			if (path.EndsWith(Paths.separator))
			{
				return path.Substring(0, path.Length - Paths.separator.Length);
			}
			return path;
		}

		/// <summary>
		///   The name of the last segment, a trailing separator ignored.
		/// </summary>
		public static string LastSegmentName(string path)
		{
			// Dropping the trailing separator first makes "C:\a\b\" give "b" rather than empty.
			return Path.GetFileName(Paths.WithoutSeparator(path));
		}
	}
}
