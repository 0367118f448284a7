/*
 * Renders a number or string as a row of sprite objects under an NGUI UIGrid, one object per
 * character, with each sprite name built from a prefix and the character's code. Start caches the
 * grid and loads the digit asset. A value set before that point is only flagged in IsChanged and
 * is drawn once the load callback runs. Each SetupValue starts UpdateNumbers, which first grows or
 * shrinks objList (creating objects through the GUI module and destroying from the end) and then
 * renames the sprites and repositions the grid. objList and charListNow stay the same length, one
 * entry per shown character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShowNumberBySprite : MonoBehaviour
{
	[Tooltip("使用的數字的Prefab登記的AssetId")]
	public string NumberAssetId = "TestNumbersPrefab";

	[Tooltip("正常情況下的SpriteName前綴文字")]
	public string DefaultSpriteName = "NumberA";
	[Tooltip("警告情況下的SpriteName前綴文字")]
	public string WarningSpriteName = "NumberB";
	/// <summary>
	/// Picks WarningSpriteName over DefaultSpriteName in SetValueToObjs; every SetupValue call sets
	/// it again.
	/// </summary>
	private bool warningType = false;

	private List<GameObject> objList = new List<GameObject>();
	private List<char> charListNow = new List<char>();
	private UIGrid _uiGrid;

	private char[] charArray;
	private int numbersLength = 0;

	[Tooltip("設定Sprite的depth")]
	public int depth = -1;

	private bool IsChanged = false;

	IEnumerator Start()
	{
		_uiGrid = GetComponent<UIGrid>();
		// The callback redraws only when a value arrived before the grid was cached; later values
		// are drawn directly from SetupValue.
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(NumberAssetId, delegate(GameObject obj)
		{
				TeldatiaDebug.LogWarning("Load Ok");

				if (IsChanged)
				{
					StartCoroutine(UpdateNumbers(charArray));
				}

		}));
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public void SetupNumberAssetId(string newAssetID)
	{
		NumberAssetId = newAssetID;
	}

	public void SetupValue(long enterNumbers, bool setWarning = false)
	{
		warningType = setWarning;
		// A negative value keeps its '-' sign as a character, so the sign gets a slot and a sprite
		// of its own.
		charArray = enterNumbers.ToString().ToCharArray();
		IsChanged = true;

		if (_uiGrid != null)
		{
			StartCoroutine(UpdateNumbers(charArray));
		}
		else
		{
			IsChanged = true;
		}
	}
	public void SetupValue(string enterNumbers, bool setWarning = false)
	{
		warningType = setWarning;
		charArray = enterNumbers.ToCharArray();
		IsChanged = true;

		if (_uiGrid != null)
		{
			StartCoroutine(UpdateNumbers(charArray));
		}
		else
		{
			IsChanged = true;
		}
	}

	IEnumerator UpdateNumbers(char[] charArray)
	{
		if (numbersLength != charArray.Length)
		{
			yield return StartCoroutine(UpdateObjList(charArray));

			UpdateNumbersValue(charArray);
		}
		else
		{
			UpdateNumbersValue(charArray);
		}
	}

	void UpdateNumbersValue(char[] charArray)
	{
		if (objList.Count == charArray.Length)
		{
			SetValueToObjs(charArray);
		}

		_uiGrid.Reposition();
	}

	IEnumerator UpdateObjList(char[] charArray)
	{
		int newLength = charArray.Length;
		IAssetModule assetRes = TeldatiaModuleManager.assetModule;
		// With no asset registered under NumberAssetId nothing changes, and UpdateNumbersValue
		// then skips SetValueToObjs because the counts differ.
		if (assetRes[NumberAssetId] == null)
		{
			yield break;
		}

		// Number of objects to add or remove: 2 objects and the text "12345" give 3 additions.
		int differntCount = Math.Abs(newLength - objList.Count);  

		for (int i = 0; i < differntCount; i++)
		{
			// Each pass waits for one object to be created, so the count grows by one per pass;
			// the name uses the count before the Add, giving "002_TestNumbersPrefab" for the third
			// object.
			if (newLength > objList.Count) //資料變太長新增物件
			{
				yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject(NumberAssetId, 
					_uiGrid.gameObject.transform, 
					delegate(GameObject newObj)
				{
					newObj.name = string.Format("{0:000}_{1}",objList.Count,NumberAssetId);
					objList.Add(newObj);
					charListNow.Add(' ');

					if (depth != -1)
					{
						UISprite[] allSprites = newObj.GetComponents<UISprite>();
						foreach (var oneSprite in allSprites)
						{
							oneSprite.depth = depth;
						}
					}
				}
				));
			}
			else //資料變短刪除物件
			{
				// Removes from the end, so the remaining objects keep their indexes and names.
				NGUITools.DestroyImmediate(objList[objList.Count - 1]);
				objList.RemoveAt(objList.Count - 1);
				charListNow.RemoveAt(charListNow.Count - 1);

				if (objList.Count <= 0)
					break;
			}
		}
	}

	void SetValueToObjs(char[] newValue)
	{
		for (int i = 0; i < newValue.Length; i++)
		{
			// charListNow entries are added as spaces, so a slot is skipped only when its recorded
			// character matches the new one.
			if (charListNow[i] == newValue[i])
				continue;

			UISprite thisSprite = objList[i].GetComponent<UISprite>();

			// The suffix is the character code as three digits: '7' is code 55, giving
			// "NumberA_055"; Convert.ToByte throws for characters above code 255.
			string newSpriteName = (warningType ? WarningSpriteName : DefaultSpriteName) + "_" + Convert.ToByte(newValue[i]).ToString().PadLeft(3, '0');
			if (newSpriteName != thisSprite.spriteName)
			{
				thisSprite.spriteName = newSpriteName;
			}
		}
	}
}
