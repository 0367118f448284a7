/*
 * Loads the StoryData lines for one story id. A JSON meta file maps story ids to the name of a
 * data file. That file's lines are parsed into StoryData and filtered by id. FindStoryRoutine
 * reads both files from the soft-update directory and returns null when either cannot be read.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class TeldatiaStoryBundle
{
	public class StoryDataMeta
	{
		public string byteName;

		public long[] storyId;
	}

	public static StoryData[] FindStoryRoutine(long storyId)
	{
		return FindStoryFromSoftupdate(storyId);
	}

	private static StoryData[] FindStoryFromResource(long storyId)
	{
		string path = string.Format("storydata/{0}/{0}_StoryDataMeta", Config.i18n);
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		string storyDataName = GetStoryDataName(storyId, textAsset.text);
		string storyPath = string.Format("storydata/{0}/{1}", Config.i18n, storyDataName);
		TextAsset storyTextAsset = Resources.Load<TextAsset>(storyPath);
		StoryData[] result = null;
		// A missing data asset here gives an empty array, while the soft-update path returns null.
		if (storyTextAsset == null)
		{
			TeldatiaDebug.LogError(storyPath + " not Found.");
			result = new StoryData[0];
		}
		else
		{
			result = ParseStoryData(storyId, storyTextAsset.text);
		}
		return result;
	}

	private static StoryData[] FindStoryFromSoftupdate(long storyId)
	{
		string path = string.Format("{0}/{1}_StoryDataMeta.txt", SoftUpdateManager.softUpdatesPath, Config.i18n);
		string text = TeldatiaFile.ReadAllText(path);
		if (text == null)
		{
			return null;
		}
		string storyDataName = GetStoryDataName(storyId, text);
		string storyPath = string.Format("{0}/{1}.txt", SoftUpdateManager.softUpdatesPath, storyDataName);
		string storyText = TeldatiaFile.ReadAllText(storyPath);
		if (storyText == null)
		{
			return null;
		}
		return ParseStoryData(storyId, storyText);
	}

	private static StoryData[] ParseStoryData(long storyId, string text)
	{
		// Each line is trimmed and built through DataFactory as StoryData. Only entries with the
		// requested id are kept, in file order.
		return (from x in TeldatiaTextParserEx.SplitLines(text)
			select DataFactory.Create(typeof(StoryData).Name, x.Trim()) as StoryData into x
			where x.id == storyId
			select x).ToArray();
	}

	private static string GetStoryDataName(long storyId, string text)
	{
		StoryDataMeta[] storyDataMetas = JsonConvert.DeserializeObject<StoryDataMeta[]>(text);
		// The first meta entry whose storyId array contains the id supplies the file name; an
		// empty string is returned when none does.
		StoryDataMeta storyDataMeta = storyDataMetas.FirstOrDefault((StoryDataMeta x) => x.storyId.Contains(storyId));
		return (storyDataMeta != null) ? storyDataMeta.byteName : string.Empty;
	}
}
