/*
 * Shows the same kind of digit row as the asset-loading variant, but synchronously: objects are
 * cloned from the CopyNumber template. Values come either from SetupValue or from UpdateData,
 * which reads a string from the save-data component. A value set before Start is kept in charArray
 * with IsChanged set, and it is drawn when Start finds the UIGrid. Sprite names keep their
 * existing prefix, and only their last three characters are swapped for the character code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShowNumberBySpriteBase : UIGetSaveData
{
	[Tooltip("複製用數字")]
	public GameObject CopyNumber;

	protected List<GameObject> objList = new List<GameObject>();
	protected List<char> charListNow = new List<char>();
	protected UIGrid _uiGrid;

	protected char[] charArray;
	private int numbersLength = 0;

	protected bool IsChanged = false;

	void Start ()
	{
		_uiGrid = GetComponent<UIGrid> ();

		// Without a UIGrid nothing is ever drawn, since SetupValue only flags IsChanged while
		// _uiGrid is null.
		if (_uiGrid == null) 
		{
			TeldatiaDebug.LogError ("ShowNumber沒有設定UIGrid");
			return;	
		}

		if (IsChanged) 
		{			
			UpdateNumbers (charArray);
		}
	}

	public override void UpdateData ()
	{
		string _newData = saveDataCom.GetData<String> ();

		SetupValue (_newData);
	}

	public void SetupValue(string enterNumbers)
	{
		charArray = enterNumbers.ToCharArray ();

		if (_uiGrid != null)
		{
			UpdateNumbers (charArray);
		}
		else
		{
			IsChanged = true;
		}		
	}

	protected void UpdateNumbers(char[] charArray)
	{
		if (numbersLength != charArray.Length) 
		{
			UpdateObjList (charArray);

			UpdateNumbersValue (charArray);
		} 
		else 
		{
			UpdateNumbersValue (charArray);
		}
	}

	protected void UpdateObjList(char[] charArray)
	{
		int newLength = charArray.Length;

		// Number of objects to add or remove: 4 clones and the text "12" give 2 removals from the
		// end.
		int differntCount = Math.Abs(newLength - objList.Count);  
		
		for (int i = 0; i < differntCount; i++)
		{
			if (newLength > objList.Count) //資料變太長新增物件
			{
				// Clones CopyNumber under the grid; SetActive(true) shows the clone even when the
				// template itself is inactive.
				GameObject newObj = NGUITools.AddChild (_uiGrid.gameObject, CopyNumber);
				newObj.name = string.Format("{0:000}_{1}",objList.Count,CopyNumber.name);
				objList.Add (newObj);
				charListNow.Add (' ');
				newObj.SetActive (true);			
			}
			else //資料變短刪除物件
			{
				NGUITools.DestroyImmediate(objList[objList.Count-1]);
				objList.RemoveAt(objList.Count-1);
				charListNow.RemoveAt(charListNow.Count-1);

				if(objList.Count<=0)
					break;
			}
		}
	}

	protected void UpdateNumbersValue(char[] charArray)
	{
		if (objList.Count == charArray.Length)
		{
			SetValueToObjs (charArray);
		}

		_uiGrid.Reposition ();
	}

	void OnEnable()
	{
		// Null on the first enable, which comes before Start caches the grid.
		if (_uiGrid != null)
		{
			_uiGrid.Reposition ();
		}
	}

	protected void SetValueToObjs(char[] newValue)
	{
		for (int i = 0; i < newValue.Length; i++)
		{
			if (charListNow [i] == newValue [i])
				continue;

			UISprite thisSprite = objList [i].GetComponent<UISprite> ();

			// Keeps all but the last three characters and appends the three-digit code: "Num_048"
			// with '5' (code 53) becomes "Num_053". A sprite name shorter than three characters
			// makes Substring throw.
			var replaceSpriteName = thisSprite.spriteName.Substring(0, thisSprite.spriteName.Length-3) + 
				Convert.ToByte(newValue[i]).ToString().PadLeft(3, '0');

			if (replaceSpriteName != thisSprite.spriteName)
			{
				thisSprite.spriteName = replaceSpriteName;
			}
		}
	}
}
