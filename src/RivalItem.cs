/*
 * Fills one arena opponent row from a ChartsPlayerInfo: name, level, rank, power, points, class
 * title and badge, leader icon, and up to three team members with job icons and stars. UpdateData
 * either takes the record directly or fetches it by index from the arena service; a null record
 * clears the row instead. The isReady flag is set only at the end of a full update and reset by
 * ClearData. Both click handlers ignore input until it is set, and then act on the stored
 * PlayerId.
 */
using System.Linq;
using UnityEngine;
using Packet;
using System.Collections.Generic;

/// <summary>
/// 對手Item 顯示
/// </summary>
public class RivalItem : MonoBehaviour 
{
    [Tooltip("玩家名稱")]
    public UILabel PlayerName;

    [Tooltip("玩家等級")]
    public UILabel Level;
    
    [Tooltip("排名")]
    public UILabel Rank;

    [Tooltip("排名底圖")]
    public UISprite RankSprite;

    [Tooltip("積分")]
    public UILabel PTPoint;        

    [Tooltip("積分頭銜")]
    public UILabel PTTitle;

    [Tooltip("挑戰文字")]
    public UILabel Fight;

    [Tooltip("查看戰績文字")]
    public UILabel LookPlayerInfo;
    
    [Tooltip("戰鬥力")]
    public UILabel Power;

    [Tooltip("隊員Icon")]
    public UITexture[] MemberIcon;

    [Tooltip("隊員職業")]
    public UISprite[] JobIcon;

    public UILabel[] LevelIcons;

    [Tooltip("隊員一號星星")]
    public GameObject[] MemberStarOne;

    [Tooltip("隊員二號星星")]
    public GameObject[] MemberStarTwo;

    [Tooltip("隊員三號星星")]
    public GameObject[] MemberStarThree;

    [Tooltip("位階名稱")]
    public UILabel ClassName;
    
    [Tooltip("位階徽章")]
    public UISprite ClassBadge;

    [Tooltip("位階名稱圖示")]
    public UISprite ClassNameSprite;

    [Tooltip("自己當前在此位階提示")]
    public GameObject CurrentHint;

    /// <summary>
    /// Set from the record in UpdateData and reset to -1 by ClearData. The click handlers pass it
    /// on.
    /// </summary>
    [HideInInspector]
    public int PlayerId = 0;

    [Tooltip("隊長頭像")]
    public UITexture LeaderIcon;

    bool isReady = false;

    DataModule dataModuleCache = null;
    /// <summary>
    /// Resolved on first use and then reused for the lifetime of this item.
    /// </summary>
    DataModule dataModule
    {
        get
        {
            if (dataModuleCache == null)
            {
                dataModuleCache = TeldatiaModuleManager.dataModule;
            }

            return dataModuleCache;
        }
    }

    /// <summary>
    /// 清空資料
    /// </summary>
    public void ClearData()
    {
        // Cleared first so that a fight or info click after clearing does nothing.
        isReady = false;
        PlayerId = -1;

        GUIModule.SetupText(PlayerName, string.Empty);
        GUIModule.SetupText(Level, string.Empty);
        GUIModule.SetupText(Rank, string.Empty);
        GUIModule.SetupText(Power, string.Empty);
        GUIModule.SetupText(PTPoint, string.Empty);
        GUIModule.SetupText(PTTitle, string.Empty);
        GUIModule.SetupText(ClassName, string.Empty);

        GUIModule.SetSprite(ClassNameSprite, string.Empty);

        // These loops touch every entry, so each array and every object inside the star arrays
        // must be assigned.
        foreach (var item in MemberIcon )
        {
            GUIModule.SetTexture(item, string.Empty);
        }

        foreach (var item in JobIcon)
        {
            GUIModule.SetSprite(item, string.Empty, string.Empty);
        }

        foreach (var item in MemberStarOne)
        {
            item.SetActive(false);
        }

        foreach (var item in MemberStarTwo)
        {
            item.SetActive(false);
        }

        foreach (var item in MemberStarThree)
        {
            item.SetActive(false);
        }

        GUIModule.SetSprite(ClassBadge, string.Empty);
        if ( null != CurrentHint )
            CurrentHint.SetActive(false);
    }

    /// <summary>
    /// 資料更新
    /// </summary>
    /// <param name="index"></param>
    public void UpdateData(int index)
    {
        var info = 
            dataModule.arenaService.GetRivalInfo(index);

        UpdateData(info);
    }

    /// <summary>
    /// 資料更新
    /// </summary>
    /// <param name="info"></param>
    public void UpdateData( ChartsPlayerInfo info)
    {
        if ( info == null )
        {
            ClearData();
            return;
        }

        PlayerId = info.id;

        // The row is activated here, but ClearData does not deactivate it, so a cleared row stays
        // visible with empty fields.
        gameObject.SetActive(true);

        GUIModule.SetupText(PlayerName, info.nickname);
        GUIModule.SetupText(
            Level,
            dataModule.GetGameText("ARENA_RANKING_LEVEL", info.playerLv.ToString()));

        // When RankSprite is set, ranks 1 to 3 get a medal sprite and no number text; for example,
        // rank 2 uses Img50thRank2, while rank 7 shows the text 7 over Img50thRankBG. A rank of 0
        // or below also takes this branch and keeps the plain background with no number.
        if (info.rank <= 3 && RankSprite != null)
        {
            string localSpriteName = "Img50thRankBG";

            switch (info.rank)
            {
                case 1:
                    localSpriteName = "Img50thRank1";
                    break;
                case 2:
                    localSpriteName = "Img50thRank2";
                    break;
                case 3:
                    localSpriteName = "Img50thRank3";
                    break;
            }

            GUIModule.SetupText(Rank, string.Empty);
            GUIModule.SetSprite(RankSprite, localSpriteName);
        }
        else
        {
            GUIModule.SetupText(Rank, info.rank.ToString());
            GUIModule.SetSprite(RankSprite, "Img50thRankBG");
        }
        
        GUIModule.SetupText(Power, info.power.ToString());
        GUIModule.SetupText(PTPoint, info.rankPoint.ToString());

        /// 找出位階資料
        var classdata = dataModule.arenaService.GetClassData(info.rankPoint); 

        GUIModule.SetupText(
            ClassName,
            dataModule.arenaService.GetBadgeNickname(
                info.rank,
                classdata
                ));
        GUIModule.SetSprite(
            ClassNameSprite,
            dataModule.arenaService.GetBadgeNickNameSprite(
                info.rank,
                classdata
                ));
        GUIModule.SetSprite(
            ClassBadge,
            dataModule.arenaService.GetBadgeSpriteName(
                info.rank,
                classdata
                ));

        // Star groups are indexed by member slot, so MemberIcon must have no more than these three
        // slots.
        var StarGameObjects = new List<GameObject[]>()
        {
            MemberStarOne,
            MemberStarTwo,
            MemberStarThree
        };

        if (LeaderIcon != null)
        {
            // An unknown leaderId blanks the leader icon.
            var leader_data = dataModule.partnerService.GetPartnerDataByID(info.leaderId);
            GUIModule.SetTexture(LeaderIcon, leader_data != null ? leader_data.icon : string.Empty);
        }

        if ( CurrentHint != null )
            CurrentHint.SetActive(this.PlayerId == TeldatiaModuleManager.dataModule.playerService.playerId);

        for (int i = 0; i < MemberIcon.Length; i++)
        {
            // Slots past the end of partnerId, and partners the partner service cannot find, are
            // blanked with their stars hidden.
            if (info.partnerId.Count <= i)
            {
                SetupTexture(i, MemberIcon, string.Empty);
                SetupSprite(i, JobIcon, string.Empty, string.Empty);
                foreach (var item in StarGameObjects[i])
                {
                    item.SetActive(false);
                }
                continue;
            }

            var partnerData =
                dataModule.partnerService.GetPartnerDataByID(info.partnerId[i]);

            if (partnerData == null)
            {
                SetupTexture(i, MemberIcon, string.Empty);
                SetupSprite(i, JobIcon, string.Empty, string.Empty);
                foreach (var item in StarGameObjects[i])
                {
                    item.SetActive(false);
                }
                continue;
            }

            SetupTexture(i, MemberIcon, partnerData.icon);
            SetupSprite(i, JobIcon, partnerData.jobType.iconAtlas,
                        partnerData.jobIconSprite);

            // Star j is on when j is below the member's star rank; for example, star rank 2 with
            // three stars shows stars 0 and 1 and hides star 2. partnerStarRank must have an entry
            // for every slot that has a partner id.
            for (int j = 0; j < StarGameObjects[i].Length; j++)
            {
                // 星星大於當前星等
                StarGameObjects[i][j].SetActive(
                    j < info.partnerStarRank[i] );
            }
        }

        isReady = true;
    }

    /// <summary>
    /// 挑戰點擊
    /// </summary>
    public void OnFightClick()
    {
        if ( !isReady )
        {
            return;
        }

        // The chosen rival id is stored in the arena service before the view switches to battle
        // adjustment.
        dataModule.arenaService.SelectRivalPlayerId = PlayerId;
        TeldatiaModuleManager.guiModule.ChangeViewArenaToBattleAdjust();
    }

    /// <summary>
    /// 查看戰績點擊
    /// </summary>
    public void OnLeaderIconClick()
    {
        if ( !isReady )
        {
            return;
        }

        FriendInfoWindow.OpenByResources(PlayerId, null);
    }

    void SetupSprite(int index, UISprite[] sprites,
                     string atlasName, string spriteName)
    {
        // Lets JobIcon hold fewer entries than MemberIcon; slots with no matching entry are
        // skipped.
        if (sprites.Length > index)
        {
            GUIModule.SetSprite(sprites[index], atlasName, spriteName);
        }
    }

    void SetupTexture(int index, UITexture[] textures, string textureName)
    {
        if (textures.Length > index)
        {
            GUIModule.SetTexture(textures[index], textureName);
        }
    }
}
