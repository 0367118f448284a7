/*
 * Overlays a partner portrait with an HP view. The portrait becomes a vertical fill sized by the
 * HP ratio, a dead-state portrait sits one depth below it, and a line marks where the fill ends.
 */
using System;
using UnityEngine;

public class SingleHpMask : MonoBehaviour
{
	[Tooltip("死亡頭像")]
	public UITexture deadIcon;

	[Tooltip("活著頭像")]
	public UITexture aliveIcon;

	[Tooltip("HP位置標示")]
	public UISprite hpLine;

	public int hpTest;

	public int hpMaxTest = 100;

	public void SetupValue(int hp, int hpMax, long partnerId, UITexture partnerIcon)
	{
		// A partnerId of -1 hides the overlay and leaves the portrait untouched.
		if (partnerId == -1L)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		UITexture[] childTextures = partnerIcon.GetComponentsInChildren<UITexture>();
		foreach (UITexture childTexture in childTextures)
		{
			// Every other child texture under the portrait is raised by one depth on each call.
			if (!(childTexture.gameObject == partnerIcon.gameObject))
			{
				childTexture.depth++;
			}
		}
		partnerIcon.type = UIBasicSprite.Type.Filled;
		partnerIcon.fillDirection = UIBasicSprite.FillDirection.Vertical;
		this.aliveIcon.depth = partnerIcon.depth;
		this.aliveIcon.gameObject.SetActive(false);
		this.deadIcon.depth = partnerIcon.depth - 1;
		this.hpLine.depth = partnerIcon.depth + 1;
		PartnerData partnerDataByID = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
		// The dead portrait loads from the partner's icon name with Die appended.
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerDataByID.icon + "Die", delegate(Texture2D tex_)
		{
			this.deadIcon.mainTexture = tex_;
		}));
		float hpRatio = hp / (float)hpMax;
		partnerIcon.fillAmount = hpRatio;
		// The line shows only when HP is above 0 and below 85% of max. For example, hp 30 of 100
		// with an aliveIcon height of 200 places it at y = (0.3 - 0.5) * 200 = -40.
		if (hp > 0 && hp < hpMax * 0.85f)
		{
			this.hpLine.gameObject.SetActive(true);
			this.hpLine.gameObject.transform.localPosition = new Vector3(0f, (hpRatio - 0.5f) * aliveIcon.height, 0f);
		}
		else
		{
			this.hpLine.gameObject.SetActive(false);
		}
	}

	[ContextMenu("測試血條變化位置")]
	public void HpLinePositionTest()
	{
		float hpRatio = hpTest / (float)this.hpMaxTest;
		this.hpLine.gameObject.transform.localPosition = new Vector3(0f, (hpRatio - 0.5f) * aliveIcon.height, 0f);
	}
}
