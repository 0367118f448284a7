/*
 * An editor cell cycles through three types, 0 empty, 1 start and 2 end, and each type shows its
 * own sprite. The static Angel field points at the start cell, so clicking cannot make a second
 * start cell; Import sets it and Reset releases it. SetStatus applies a type to the icon's sprite,
 * depth and size.
 */
using UnityEngine;

public class AngelGridObject_Editor : MissionGridObjectAbstract {
	public static AngelGridObject_Editor Angel = null;

	int gridTypeNumber;
	public int GridTypeNumber { get { return gridTypeNumber; } }

    [SerializeField] UISprite icon;
    /// <summary>
    /// Indexed by type number: 0, 1 and 2.
    /// </summary>
    string[] iconName = new string[] { "ImgHoneycomb_003", "ImgPartnerIcon_000", "ImgHoneycomb_002" };


	//===================================================================================
    public override void Initialize(int index)
    {
        Index = index;
    }
    //===================================================================================
    void OnClick()
    {
		// Released first, so Angel never keeps pointing at a cell that moves on from type 1.
		if( Angel == this ){
			Angel = null;
		}

		// Cycles the type 0 → 1 → 2 → 0.
		gridTypeNumber = ++gridTypeNumber % 3;
		// When another cell already holds the start, a click on an empty cell skips from 0
		// straight to 2.
		if ( Angel != null && gridTypeNumber == 1) {
			gridTypeNumber = 2;
		} else if ( Angel == null && gridTypeNumber == 1 ) {
			Angel = this;
		}

		SetStatus(gridTypeNumber);
    }
    //===================================================================================
    public void Reset()
    {
        SetStatus(0);
		if( Angel == this ){
			Angel = null;
		}
    }
    //===================================================================================
    public void Import(int gridType)
    {
        if ( gridType == 1 ) {
            Angel = this;
        }

        SetStatus(gridType);
    }
    //===================================================================================
    void SetStatus( int gridType )
    {
		gridTypeNumber = gridType;
        icon.spriteName = iconName[gridTypeNumber];
        // Marked cells get depth 40 and draw above the empty ones at 10.
        icon.depth = (gridTypeNumber == 0)? 10 : 40;
		
		// The start sprite keeps its own pixel size, while the empty and end sprites use a fixed
		// 120x106.
		if ( gridTypeNumber == 1 ) {
            icon.MakePixelPerfect();
		}
        else {
            icon.SetDimensions(120, 106);
        }
    }
    //===================================================================================

}
