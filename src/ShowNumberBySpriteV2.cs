/*
 * Shows a non-negative integer with a fixed set of digit sprites assigned in objList, filling them
 * from the right and hiding slots beyond the number's length, then repositions the grid a frame
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShowNumberBySpriteV2 : MonoBehaviour
{
	public UIGrid _uiGrid;

	[Tooltip("數字的貼圖名稱")]
	public string[] DefaultSpriteName = new string[]{ 
		"ImgZero",
		"ImgOne",
		"ImgTwo",
		"ImgThree",
		"ImgFour",
		"ImgFives",
		"ImgSix",
		"ImgSeven",
		"ImgEight",
		"ImgNine"};

	public List<GameObject> objList = new List<GameObject>();
	private int numbersLength = 2;
	
	private char[] charArray;

	void Awake()
	{
		// The slot count is fixed here from the list as it stands at Awake.
		numbersLength = objList.Count;
	}

	public void SetupValue(long enterNumbers, bool setWarning = false)
	{
		// The minus sign is dropped, so -42 is shown as 42.
		charArray = enterNumbers.ToString().TrimStart('-').ToCharArray();

		UpdateNumbersValue(charArray);
	}

	void UpdateNumbersValue(char[] charArray)
	{
		SetValueToObjs(charArray);

		if (_uiGrid != null)
		{
			StartCoroutine(delayReposition());
		}
	}

	IEnumerator delayReposition()
	{
		// Waits one frame before the grid lays out the slots that were just shown or hidden.
		yield return null;
		_uiGrid.Reposition ();
	}

	//數字的顯示是由右向左
	void SetValueToObjs(char[] newValue)
	{
         var valueLength = newValue.Length;

         // Slot 0 takes the last digit: 305 on four slots gives 5, 0 and 3, with the fourth slot
         // hidden. Digits beyond the slot count are not shown.
         for (int i = 0; i < numbersLength; i++)
         {
            UISprite thisSprite = objList[i].GetComponent<UISprite>();

            if (i < newValue.Length)
            {
               thisSprite.gameObject.SetActive(true);

               // GetNumericValue turns '7' into 7, which is the index into DefaultSpriteName.
               thisSprite.spriteName = DefaultSpriteName[(int)Char.GetNumericValue(newValue[ (valueLength - i - 1) ])];
            }
            else
            {
               thisSprite.gameObject.SetActive(false);
            }
         }
	}
}
