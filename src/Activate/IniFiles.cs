using System;
using System.IO;
using System.Text;

namespace IniFileOp
{
	/// <summary>
	/// Reads values from an INI file: [Section] lines, then Key=Value lines. The file is read,
	/// as UTF-8, on every call.
	/// </summary>
	public class IniFiles
	{
		public string FileName;

		public IniFiles(string AFileName)
		{
			FileName = AFileName;
		}

		/// <summary>
		/// A missing file, section or key gives Default. Names match without regard to case.
		/// </summary>
		public string ReadString(string Section, string Ident, string Default)
		{
			if(!File.Exists(FileName))
			{
				return Default;
			}
			string current = null;
			foreach(string raw in File.ReadAllLines(FileName, Encoding.UTF8))
			{
				string line = raw.Trim();
				if(line.StartsWith("[") && line.EndsWith("]"))
				{
					current = line.Substring(1, line.Length - 2).Trim();
					continue;
				}
				int eq = line.IndexOf('=');
				if(eq > 0 && !line.StartsWith(";")
					&& string.Equals(current, Section, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(line.Substring(0, eq).Trim(), Ident, StringComparison.OrdinalIgnoreCase))
				{
					return line.Substring(eq + 1).Trim();
				}
			}
			return Default;
		}

		/// <summary>
		/// A value that is no number gives Default too.
		/// </summary>
		public int ReadInteger(string Section, string Ident, int Default)
		{
			int value;
			if(int.TryParse(ReadString(Section, Ident, ""), out value))
			{
				return value;
			}
			return Default;
		}
	}
}
