/*
 * Serializes an object to JSON with SimpleJson and writes it to a string or a UTF-8 file, logging
 * exceptions and returning false instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace AssetBundleBrowser
{
	public static class SimpleJsonWriter
	{
		public static bool WriteToFile(System.Object json, string file_name)
		{
			try
			{
				string str;
				if (WriteToString(json, out str))
				{
					// Creates the parent folder first, resolving a relative name against the
					// current directory.
					Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file_name)));
					File.WriteAllText(file_name, str, Encoding.UTF8);
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			return false;
		}

		public static bool WriteToString(System.Object json, out string str)
		{
			// str is null whenever false is returned.
			str = null;
			try
			{
				str = SimpleJson.SimpleJson.SerializeObject(json);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			return false;
		}
	}
}
