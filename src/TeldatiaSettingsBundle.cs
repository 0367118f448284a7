/*
 * Fills a SettingTable with setting sheets and the DataRelative text. LoadSettings reads them from
 * a zip archive in the soft-update directory. Each file entry is decompressed in memory and
 * decoded as UTF-8, then routed by its file name without extension. A name in SettingTables.Names
 * becomes a sheet of split lines, DataRelative sets relativeText, and any other file is skipped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class TeldatiaSettingsBundle
{
	public static void LoadSettings(DataModule.SettingTable table)
	{
		LoadSettingsFromSoftupdate(table);
	}

	/// <summary>
	/// Reads each sheet and DataRelative from Resources under settings/&lt;i18n&gt;/ rather than
	/// from the archive.
	/// </summary>
	private static void LoadSettingsFromResources(DataModule.SettingTable table)
	{
		foreach (string sheetName in SettingTables.Names)
		{
			string path = string.Format("settings/{0}/{1}", Config.i18n, sheetName);
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			table.sheets.Add(sheetName, TeldatiaTextParser.SplitLines(textAsset.text));
		}
		string relativePath = string.Format("settings/{0}/DataRelative", Config.i18n);
		TextAsset relativeTextAsset = Resources.Load<TextAsset>(relativePath);
		table.relativeText = DataRelative.ReadLine(relativeTextAsset.text);
	}

	private static void LoadSettingsFromSoftupdate(DataModule.SettingTable table)
	{
		string path = Path.Combine(SoftUpdateManager.softUpdatesPath, Config.SettingsFileName);
		byte[] packageBytes = TeldatiaFile.ReadAllBytes(path);
		// If the archive cannot be read, the method returns and the table is left unchanged.
		if (packageBytes == null)
		{
			return;
		}
		using (MemoryStream stream = new MemoryStream(packageBytes))
		{
			ZipFile zipFile = new ZipFile(stream);
			{
				foreach (ZipEntry item in zipFile)
				{
					if (!item.IsFile)
					{
						continue;
					}
					string name = item.Name;
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(name);
					// Each entry gets its own 80 KB copy buffer.
					byte[] buffer = new byte[81920];
					using (MemoryStream memoryStream = new MemoryStream())
					{
						StreamUtils.Copy(zipFile.GetInputStream(item), memoryStream, buffer);
						bool isDataRelative = fileNameWithoutExtension.Equals(typeof(DataRelative).Name);
						// The entry has already been decompressed by this point; only names that
						// match are decoded and stored.
						if (!SettingTables.Names.Contains(fileNameWithoutExtension) && !isDataRelative)
						{
							continue;
						}
						string text = Encoding.UTF8.GetString(memoryStream.ToArray());
						if (isDataRelative)
						{
							table.relativeText = DataRelative.ReadLine(text);
						}
						else
						{
							table.sheets.Add(fileNameWithoutExtension, TeldatiaTextParser.SplitLines(text));
						}
					}
				}
				return;
			}
		}
	}
}
