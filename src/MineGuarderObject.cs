/*
 * Shows one mine guard partner: its name, level, star rank and job icon, and a 3D model placed
 * under modelParent. Both public SetPartner overloads follow the same steps: Init clears the UI,
 * the private SetPartner fills the shared fields, and then LoadModel runs. The overload that takes
 * hp also fills the HP slider and the job name. After the model loads, it plays "Dead" when hp is
 * zero or less.
 */
using Packet;
using System;
using System.Collections;
using UnityEngine;

public class MineGuarderObject : MonoBehaviour
{
    private GameObject model;

    private Partner partner;

    [SerializeField]
    private UISlider partnerHpSlider;

    [SerializeField]
    private UILabel jobNameText;

    [SerializeField]
    private UILabel partnerNameText;

    [SerializeField]
    private UILabel partnerLvText;

    [SerializeField]
    private TeldatiaUIStars partnerRank;

    [SerializeField]
    private UISprite partnerJobIcon;

    [SerializeField]
    private Transform modelParent;

    public void SetPartner(Partner _partner, int hp)
    {
        if (_partner == null)
        {
            // A null partner returns before Init, so the previous partner's display stays as it
            // was.
            return;
        }
        this.partner = _partner;
        this.Init();
        this.SetPartner();
        this.SetHP(hp);
        // Only this overload writes the job name; the other leaves it blank, as Init set it, and
        // leaves the HP slider hidden.
        this.jobNameText.text = _partner.detail.jobType.name;
        base.StartCoroutine(this.LoadModel(hp));
    }

    public void SetPartner(Partner _partner)
    {
        if (_partner == null)
        {
            return;
        }
        this.partner = _partner;
        this.Init();
        this.SetPartner();
        base.StartCoroutine(this.LoadModel());
    }

    private void Init()
    {
        this.partnerHpSlider.gameObject.SetActive(false);
        this.jobNameText.text = string.Empty;
        this.partnerNameText.text = string.Empty;
        this.partnerLvText.text = string.Empty;
        this.partnerRank.gameObject.SetActive(false);
        this.partnerJobIcon.enabled = false;
    }

    private void SetPartner()
    {
        this.partnerNameText.text = this.partner.detail.name;
        this.partnerLvText.text = this.partner.lv.ToString();
        this.partnerRank.gameObject.SetActive(true);
        this.partnerRank.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, this.partner.detail.rankMax, this.partner.starRank);
        this.partnerJobIcon.spriteName = this.partner.detail.jobType.icon;
        this.partnerJobIcon.enabled = true;
        base.gameObject.SetActive(true);
    }

    private void SetHP(int hp)
    {
        IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
        Debug.Log("須補上對方所有角色星等總合");
        // The divisor's total ability is computed with empty equipment, treasure, holy treasure
        // and research lists, so none of those items feed into it.
        PartnerTotalAbility rivalPartnerTotalAbility = partnerService.GetRivalPartnerTotalAbility(this.partner, new System.Collections.Generic.List<Equipment>(), new System.Collections.Generic.List<Treasure>(), new System.Collections.Generic.List<HolyTreasure>(), 0, new System.Collections.Generic.List<LeagueResearch>());
        TeldatiaDebug.LogWarning("MineGuarderObject.SetHP()：PartnerTotalAbility能力取得的部分，尚未放入真實的 List<Equipment> 與 List<Treasure> 去計算");
        this.partnerHpSlider.value = hp / rivalPartnerTotalAbility.hp;
        this.partnerHpSlider.gameObject.SetActive(true);
    }

    private IEnumerator LoadModel(int hp)
    {
        // This waits for the whole model load first, so the Dead check below sees the newly
        // created model; hp 0 or below reaches Play("Dead"), while hp 1 ends here.
        yield return base.StartCoroutine(this.LoadModel());
        if (hp > 0)
        {
            yield break;
        }
        if (this.model == null)
        {
            yield break;
        }
        Animator modelAnim = this.model.GetComponent<Animator>();
        if (modelAnim == null)
        {
            yield break;
        }
        modelAnim.Play("Dead");
        yield break;
    }

    private IEnumerator LoadModel()
    {
        IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
        PartnerData partnerData = partnerService.GetPartnerDataByID(this.partner.detail.id);
        if (partnerData == null)
        {
            // An unknown partner id removes any existing model, so no model is shown at all.
            if (this.model != null)
            {
                global::UnityEngine.Object.DestroyImmediate(this.model);
            }
        }
        else
        {
            if (this.model != null)
            {
                if (this.model.name == partnerData.model)
                {
                    // A model with a matching name is kept without reloading. Ending here still
                    // lets the hp overload run its Dead check afterwards.
                    yield break;
                }
                global::UnityEngine.Object.DestroyImmediate(this.model);
            }
            yield return base.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, delegate(GameObject prefab)
            {
                if (prefab == null)
                {
                    // A null prefab leaves no model, because any old one was already destroyed, so
                    // the hp overload's Dead step exits at its model check.
                    return;
                }
                this.model = CreateUtils.CreateByPrefab(prefab, this.modelParent, true);
            }));
        }
        yield break;
    }
}
