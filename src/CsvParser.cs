using System.Collections;
using System.Text;

internal static class CsvParser
{
	/// <summary>
	///   Splits a line into its fields; a separator between double quotes stays in its field.
	/// </summary>
	public static ArrayList Split(string line)
	{
		ArrayList result = new ArrayList();
		char separator = ResourceStrings.Get(1077659096)[0];
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == separator && !quoted)
			{
				result.Add(field.ToString());
				field.Length = 0;
			}
			else
			{
				field.Append(c);
			}
		}
		result.Add(field.ToString());
		return result;
	}
}
