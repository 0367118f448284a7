/*
 * Draws one connector line of the talent tree, picking one of three looks from the nodes listed in
 * checkTalentPoints. CheckLine shows the line filled when every listed node that has an entry is
 * open. If not, it shows the line shining unless a locked node's prerequisite entry is still at
 * level 0, in which case the line is empty. CheckFillLine tests only the filled case and tells
 * TalentTreeSystem whether a fill animation started. SetPartner must run before CheckLine, which
 * reads partner.id.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class TalentTreeLineController : MonoBehaviour {
	/// <summary>
	/// empty hides the line, shining shows it with the alpha tween, and fill shows it solid along
	/// with the secondary line.
	/// </summary>
	private enum LineStatus {
		empty,
		shining,
		fill
	}

	private Packet.Partner partner;

	[SerializeField]
	private UISprite line;

	[SerializeField]
	private UISprite secondaryLine;

	[SerializeField]
	private TweenAlpha lineShining;

	//亮點的檢視序號們
	[SerializeField]
	private List<SingleTalentController> checkTalentPoints = new List<SingleTalentController>();

	public void SetPartner(Packet.Partner partner_) {
		partner = partner_;
	}

	/// <summary>
	/// 檢查線條
	/// </summary>
	public void CheckLine() {
		// Nodes with a null entry are skipped, so an empty list, or a list of only null entries,
		// counts as filled.
		bool isFill = true;

		//若有一個talent沒有被開啟，違的色相為gray色，且不閃爍
		for (int i = 0; i < checkTalentPoints.Count; i++) {
			if(checkTalentPoints[i].TALENT_TREE==null){
				continue;
			}

			if (checkTalentPoints[i].TALENT_TREE.lv <= 0) {
				isFill = false;
				break;
			}
		}

		if (isFill) {
			SetLine(LineStatus.fill);
			return;
		}

		// Reached only when some node is still locked.
		bool isShining = true;

		//Talent或是需要開啟的Talent是否符合限制
		for (int i = 0; i < checkTalentPoints.Count; i++) {
			TalentData nextTalentData_;
			Packet.TalentTree talentTree_Temp = checkTalentPoints[i].TALENT_TREE;
			if (talentTree_Temp == null) {
				continue;
			}
			TalentData talentData_Temp = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree_Temp.sequence);

			// An open node with no talent data blocks shining, but the loop keeps going.
			if (talentTree_Temp.lv > 0 && talentData_Temp == null) {
				isShining = false;
			}
			else if (talentTree_Temp.lv <= 0) {
				int afterChangeLv_ = talentTree_Temp.lv;
				afterChangeLv_++;
				nextTalentData_ = TeldatiaModuleManager.dataModule.talentService.GetTalentDataByPartnerIDAndSequence(partner.id, talentTree_Temp.sequence);

				// A locked node blocks shining if either prerequisite sequence, preLocation1 or
				// preLocation2, names an entry still at level 0. A prerequisite with no matching
				// entry does not block.
				if (nextTalentData_ != null) {
					//檢查前面1個talent是否開啟，若有1個以上的珠子限制則檢查兩個珠子是否開啟
					Packet.TalentTree searchTalentTree_Temp = partner.talentTrees.FirstOrDefault(x => x.sequence == nextTalentData_.preLocation1);
					if (searchTalentTree_Temp != null) {
						if (searchTalentTree_Temp.lv <= 0) {
							isShining = false;
							break;
						}
					}

					Packet.TalentTree searchAnotherTalentTree_Temp = partner.talentTrees.FirstOrDefault(x => x.sequence == nextTalentData_.preLocation2);
					if (searchAnotherTalentTree_Temp != null) {
						if (searchAnotherTalentTree_Temp.lv <= 0) {
							isShining = false;
							break;
						}
					}
				}
			}
		}

		if (isShining) {
			SetLine(LineStatus.shining);
		}
		else {
			SetLine(LineStatus.empty);
		}
	}

	/// <summary>
	/// 檢視是否有必要執行LINE填滿的動畫
	/// </summary>
	/// <returns></returns>
	public TalentTreeSystem.LineAnimationStatus CheckFillLine() {
		// Same fill test as CheckLine. It returns NoNeedToPlay when the line is not filled, and
		// otherwise whatever SetLine reports.
		bool isFill = true;

		//若有一個talent沒有被開啟，違的色相為gray色，且不閃爍
		for (int i = 0; i < checkTalentPoints.Count; i++) {
			if (checkTalentPoints[i].TALENT_TREE == null) {
				continue;
			}

			if (checkTalentPoints[i].TALENT_TREE.lv <= 0) {
				isFill = false;
				break;
			}
		}
		
		if (isFill) {
			return SetLine(LineStatus.fill);
		}

		return TalentTreeSystem.LineAnimationStatus.NoNeedToPlay;
	}

	/// <summary>
	/// 設置線條的顯示狀態
	/// </summary>
	/// <param name="lineStatus_"></param>
	private TalentTreeSystem.LineAnimationStatus SetLine(LineStatus lineStatus_) {
		// Only the fill case can return anything other than NoNeedToPlay.
		switch (lineStatus_) {
			case LineStatus.empty:
				line.gameObject.SetActive(false);
				lineShining.enabled = false;

				if (secondaryLine != null) {
					secondaryLine.gameObject.SetActive(false);
				}
				break;

			case LineStatus.shining:
				line.gameObject.SetActive(true);
				lineShining.enabled = true;

				if (secondaryLine != null) {
					secondaryLine.gameObject.SetActive(false);
				}
				break;

			case LineStatus.fill:
				line.gameObject.SetActive(true);

				if (secondaryLine != null) {
					secondaryLine.gameObject.SetActive(true);
				}

				line.alpha = 255f;
				// The animation runs only when the line was shining before. Fills reset to 0 and
				// the tween stops; the return value says whether a secondary line also animates.
				// Otherwise both lines jump straight to full.
				if (lineShining.enabled) {
					line.fillAmount = 0f;
					lineShining.enabled = false;

					if (secondaryLine != null) {
						secondaryLine.fillAmount = 0f;
						secondaryLine.alpha = 255f;

						StartCoroutine("FillLine");
						return TalentTreeSystem.LineAnimationStatus.PlayAnimationWithSecondaryLine;
					}

					StartCoroutine("FillLine");
					return TalentTreeSystem.LineAnimationStatus.PlayNormalAnimation;
				}
				else {
					line.fillAmount = 1f;

					if (secondaryLine != null) {
						secondaryLine.fillAmount = 1f;
						secondaryLine.alpha = 255f;
					}
				}
				break;
		}

		return TalentTreeSystem.LineAnimationStatus.NoNeedToPlay;
	}

	/// <summary>
	/// Steps of 0.05 take 20 waits to fill from 0. Each 0.001-second wait still yields at least one
	/// frame, so each line fills in about 20 frames. The secondary line starts only after the
	/// primary one is full, and each ends set to exactly 1.
	/// </summary>
	private IEnumerator FillLine() {
		while (line.fillAmount < 1f) {
			line.fillAmount += 0.05f;
			yield return new WaitForSeconds(0.001f);
		}

		line.fillAmount = 1f;

		if (secondaryLine != null) {
			while (secondaryLine.fillAmount < 1f) {
				secondaryLine.fillAmount += 0.05f;
				yield return new WaitForSeconds(0.001f);
			}

			secondaryLine.fillAmount = 1f;
		}
	}
}
