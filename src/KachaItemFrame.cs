/*
 * Drives one item frame of the draw display. It plays the show-up or idle state on the frame and
 * slice animators together. Its SetItemFrame coroutine picks the slice overlay, chooses the frame
 * texture by kachaLight and loads the item's texture into the item mesh. Open and Close only
 * toggle the GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;

public class KachaItemFrame : MonoBehaviour
{
	#region Animation

	// 播放道具框動畫
	private const string ITEM_ANIM = "Item_ShowUp";
	// 道具框動畫停止
	private const string ITEM_END_ANIM = "Item_Idle";
	
	[SerializeField]
	private Animator itemFrameAni;
	[SerializeField]
	private Animator sliceFrameAni;
	[SerializeField]
	private SkinnedMeshRenderer itemFrameMesh;
	[SerializeField]
	private SkinnedMeshRenderer itemMesh;
	[SerializeField]
	private SkinnedMeshRenderer itemSliceMesh;
	
	// 普通材質
	[SerializeField]
	private Texture itemFrameGeneralTex;
	// 稀有材質
	[SerializeField]
	private Texture itemFrameRareTex;
	// 紅線
	[SerializeField]
	private Texture sliceTex;
	// 天賦結晶小圖
	[SerializeField]
	private Texture talentCrystalTex;
	
	// 播放道具框動畫
	public void PlayItemFrameAnim_Start ()
	{
		itemFrameAni.Play(ITEM_ANIM);
		sliceFrameAni.Play(ITEM_ANIM);
	}
	
	// 道具框動畫結束
	public void PlayItemFrameAnim_Idle ()
	{
		itemFrameAni.Play(ITEM_END_ANIM);
		sliceFrameAni.Play(ITEM_END_ANIM);
	}
	
	#endregion
	
	// 設定道具框 / 稀有度
	public IEnumerator SetItemFrame (ItemAmount itemAmount)
	{
		// Waits on the ItemData overload, so a caller of either overload finishes only after the
		// item texture is set.
		yield return StartCoroutine(SetItemFrame(itemAmount.item));
	}

	public IEnumerator SetItemFrame (ItemData itemData)
	{
		// 設定類似紅線的圖案（紅線、魔法石等）
		if (itemData.IsTalentCrystal())
		{
			// 天賦碎片十字盾無使用
			if (itemData.id != 1703009999L)
			{
				// 紅線為天賦結晶
				itemSliceMesh.enabled = true;
				itemSliceMesh.material.mainTexture = talentCrystalTex;
			}
			else
			{
				itemSliceMesh.enabled = false;
			}
		}
		else
		{
			TeldatiaNGUITools.SetSliceIcon(itemSliceMesh, itemData);
		}

		// 設定道具稀有度，0、1、2 為普通框，3 以上為稀有框
		itemFrameMesh.material.mainTexture = (itemData.kachaLight < 3) ? itemFrameGeneralTex : itemFrameRareTex;
		
		// 設定道具圖片
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture>(itemData.spriteName, (tex) => {
			itemMesh.material.mainTexture = tex;
		}));
	}
	
	public void Open ()
	{
		gameObject.SetActive(true);
	}
	
	public void Close ()
	{
		gameObject.SetActive(false);
	}
}
