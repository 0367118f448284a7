/*
 * Fills one team-member slot from the player's partner data: portrait, job icon, star count,
 * level, battle power and a killer label. The open type decides whether the race-killer or the
 * style-killer title and name are shown. An unknown partner ID clears the slot instead. Other code
 * reads back the ID and the portrait through the properties.
 */
using UnityEngine;
using System.Collections.Generic;

using Packet;

public class SingleTeamMemberDetailUI : MonoBehaviour 
{
    // 具体夥伴id
    private long partnerID = 0;

    [SerializeField] private UITexture partnerIcon = null;
    [SerializeField] private UISprite jobIcon = null;
    [SerializeField] private GameObject partnerInfoParent = null;
    [SerializeField] private UILabel killerTitle = null;
    [SerializeField] private GameObject killerNameBG = null;
    [SerializeField] private UILabel killerName = null;
    [SerializeField] private UILabel partnerLevel = null;
    [SerializeField] private UILabel partnerBattlePower = null;
    /// <summary>
    /// Index order sets which stars light up: the first starRank entries are shown.
    /// </summary>
    [SerializeField] private List<UISprite> starIcons = new List<UISprite>();

    public long PARTNER_ID
    {
        get
        {
            return this.partnerID;
        }
    }

    public UITexture PARTNER_ICON_SPRITE
    {
        get
        {
            return this.partnerIcon;
        }
    }

    public Transform CREATE_HP_MASK_TRANSFORM
    {
        get
        {
            return this.partnerIcon.transform;
        }
    }

    public void SetTeamMember(long _partnerID, BattleAdjustSystem.OpenBattleAdjustSystemType _openType)
    {

        // Open types not listed keep whatever title the label already had; the title is set even
        // when the partner lookup below fails.
        switch (_openType)
        {
            case BattleAdjustSystem.OpenBattleAdjustSystemType.mission:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle:
                this.killerTitle.text = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_RACE_KILL_TITLE");
                break;
            case BattleAdjustSystem.OpenBattleAdjustSystemType.Arena:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower:
                this.killerTitle.text = TeldatiaModuleManager.dataModule.GetGameText("BATTLE_ADJUST_STYLE_KILL_TITLE");
                break;
        }


		Partner _data = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(_partnerID);

        // 例外狀況
        if (_data == null)
        {
            // Clear sets partnerID to -1, which sets a failed lookup apart from the initial 0.
            this.Clear();

            return;
        }

        this.partnerID = _partnerID;

        // The texture arrives through a coroutine run on ViewManager, so the portrait may change
        // after this method has returned.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture>(_data.detail.icon,
                                              (Texture _tex) => 
                                              {
                                                  this.partnerIcon.mainTexture = _tex;
                                              })
                                       );

        // 職業图标
        TeldatiaModuleManager.guiModule.ChangeSprite(this.jobIcon, _data.detail.jobType.iconAtlas, _data.detail.jobIconSprite);

        // 星星图标
        int maxStar = _data.detail.rankMax;
        for (int i = 0; i < this.starIcons.Count; i++)
        {
            // With starRank 3 and five icons, icons 0 to 2 are shown and 3 and 4 are hidden;
            // starRank 0 hides them all.
            this.starIcons[i].gameObject.SetActive(i + 1 <= _data.starRank);
        }

        // 等級
        this.partnerLevel.text = _data.lv.ToString();

        // Turned back on here because Clear hides it.
        this.killerNameBG.SetActive(true);

        // Mirrors the title switch above: race killer for the mission-type battles, style killer
        // for Arena and TrialTower; other types leave the name unchanged.
        switch (_openType)
        {
            case BattleAdjustSystem.OpenBattleAdjustSystemType.mission:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.InfiniteBattle:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.Cobattle:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle:
                this.killerName.text = _data.detail.raceKiller.raceName;
                break;
            case BattleAdjustSystem.OpenBattleAdjustSystemType.Arena:
            case BattleAdjustSystem.OpenBattleAdjustSystemType.TrialTower:
                this.killerName.text = _data.detail.styleKiller.Name;
                break;
        }

        // 战斗力
        this.partnerBattlePower.text = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(_data).battlePower.ToString();
    }

    /// <summary>
    /// Blanks the portrait, stars, job icon, killer name, level and power, and hides the name
    /// background; the killer title is left as it is.
    /// </summary>
    private void Clear()
    {
        this.partnerID = -1;
        this.partnerIcon.mainTexture = null;

        for (int i = 0; i < this.starIcons.Count; i++)
        {
            this.starIcons[i].gameObject.SetActive(false);
        }

        this.jobIcon.spriteName = string.Empty;

        this.killerName.text = string.Empty;

        this.killerNameBG.SetActive(false);

        this.partnerLevel.text = string.Empty;
        this.partnerBattlePower.text = string.Empty;
    }
}
