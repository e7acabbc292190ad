/*
 * Loads an object of type T from JSON text in a file or a string using SimpleJson, logging any
 * exception and reporting success as a bool rather than throwing.
 */
using System;
using System.IO;
using UnityEngine;

namespace AssetBundleBrowser
{
	public static class SimpleJsonReader
	{
		public static bool ReadFromFile<T>(ref T data, string file_name) where T: class
		{
			try
			{
				// An empty file name returns false; a missing file passes null on to
				// ReadFromString, which also returns false.
				if (!string.IsNullOrEmpty(file_name))
				{
					string json = null;
					if (File.Exists(file_name))
					{
						json = File.ReadAllText(file_name);
					}
					return ReadFromString<T>(ref data, json);
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			return false;
		}

		public static bool ReadFromString<T>(ref T data, string str) where T: class
		{
			try
			{
				if (string.IsNullOrEmpty(str))
				{
					return false;
				}
				// data is only replaced once deserialization succeeds, so on failure the caller
				// keeps its old value.
				data = SimpleJson.SimpleJson.DeserializeObject<T>(str);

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
