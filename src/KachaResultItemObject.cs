/*
 * Fills one result cell of a draw, which can be a partner, a plain item, or a partner that turned
 * into slices. Each setter writes the name, the "new" and bonus markers, stars and a background
 * sprite chosen by rarity or rank. It then starts DelayShow, which waits a frame and repositions
 * the star grid. The partner path shows the job icon, while the item paths hide it. Backgrounds
 * come from two sprite-name tables picked by index, and both tables start with the same entry.
 */
using Packet;
using System.Collections;
using System.Linq;
using UnityEngine;

public class KachaResultItemObject : ItemObjectBase
{
    /// <summary>
    /// Raised name height, used when the amount is above 1 so the name clears the amount text.
    /// </summary>
    private const float ITEM_NAME_Y = 22.9f;
    private const string AMOUNT_STRING_FORMAT = "x {0}";

    [SerializeField]
    private UILabel nameText;
    [SerializeField]
    private UISprite newIcon;
    [SerializeField]
    private GameObject bonus;
    [Tooltip("角色星等")]
    public GameObject[] stars;
    [Tooltip("轉蛋背景圖")]
    public UISprite kachaBackgroundImg;
    [Tooltip("職業圖示")]
    public UISprite JobIcon;

    private string[] kachaBackgroundImgName = new string[] { "ImgItemBox_001" ,
                                                             "ImgItemBox_003",
                                                             "ImgItemBox_007",
                                                             "ImgItemBox_008"};

    private string[] kachaBackgroundEquipImgName = new string[] { "ImgItemBox_001" ,
                                                             "ImgItemBox_002",
                                                             "ImgItemBox_004",
                                                             "ImgItemBox_003",
                                                             "ImgItemBox_005",
                                                             "ImgItemBox_006",
                                                             "ImgItemBox_008"};

    protected override void Init()
    {
        // Clears the name, markers and all stars before the base initialisation, so a reused cell
        // shows no leftovers.
        nameText.text = string.Empty;
        newIcon.enabled = false;
        bonus.SetActive(false);

        foreach (var item in stars)
        {
            item.SetActive(false);
        }
        base.Init();
    }

    public void SetPartner(Partner _partner, bool everGet, bool isBonus)
    {
        // The base overload runs before the null check, even for a null partner; everything after
        // it needs a partner.
        SetPartner(_partner);
        if (_partner == null)
        {
            return;
        }

        SetNameText(_partner.detail.name);
        newIcon.enabled = !everGet;
        bonus.SetActive(isBonus);

        // 顯示星星
        for (int i = 0; i < _partner.starRank; i++)
        {
            if (i < stars.Length)
            {
                stars[i].SetActive(true);
            }
        }

        // 顯示背景
        if (kachaBackgroundImg != null)
        {
            GUIModule.SetSprite(kachaBackgroundImg, GetPartnerBackground(_partner));
        }

        if (JobIcon != null)
        {
            JobIcon.gameObject.SetActive(true);
        }
        GUIModule.SetSprite(JobIcon, _partner.detail.jobType.iconAtlas, _partner.detail.jobIconSprite);

        StartCoroutine(DelayShow());
    }

    public void SetItem(ItemAmount itemAmount, bool everGet, bool isBonus)
    {
        if (itemAmount == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // 顯示道具圖、道具數量
        base.SetItem(itemAmount.item, itemAmount.amount);

        if (itemAmount.item == null)
        {
            return;
        }

        // 顯示道具名稱
        SetNameText(itemAmount.item.name);


        //是否顯示New
        newIcon.enabled = !everGet;

        //顯示Bonus
        bonus.SetActive(isBonus);

        //顯示角色星星
        if (itemAmount.item.type == (int)Constants.ItemType.SLICE_PARTNER)
        {
            // Finds the partner whose slice item matches this item id, and its initialRank decides
            // how many stars show. The loop reads matchData directly, so a slice item must have a
            // matching partner.
            PartnerData matchData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault((PartnerData x) =>
            {
                return x.sliceItem != null && x.sliceItem.id == itemAmount.itemId;
            });

            for (int i = 0; i < matchData.initialRank; i++)
            {
                if (i < stars.Length)
                {
                    stars[i].SetActive(true);
                }
            }
        }

        //判斷背景 (背景不吃道具類別，只吃稀有度)
        if (kachaBackgroundImg != null)
        {
            GUIModule.SetSprite(kachaBackgroundImg, GetItemBackgroundName(itemAmount));
        }

        if(JobIcon != null)
        {
            JobIcon.gameObject.SetActive(false);
        }

        StartCoroutine(DelayShow());
    }

    public void SetPartnerChangeSlice(ItemAmount itemAmount, bool everGet, bool isBonus)
    {
        if (itemAmount == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // 顯示道具圖、道具數量
        base.SetItem(itemAmount.item, itemAmount.amount);

        if (itemAmount.item == null)
        {
            return;
        }

        // 顯示道具名稱
        SetNameText(itemAmount.item.name);


        //是否顯示New
        newIcon.enabled = !everGet;

        //顯示Bonus
        bonus.SetActive(isBonus);

        //顯示角色星星
        if (itemAmount.item.type == (int)Constants.ItemType.SLICE_PARTNER)
        {
            PartnerData matchData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault((PartnerData x) =>
            {
                return x.sliceItem != null && x.sliceItem.id == itemAmount.itemId;
            });

            for (int i = 0; i < matchData.initialRank; i++)
            {
                if (i < stars.Length)
                {
                    stars[i].SetActive(true);
                }
            }
        }

        //判斷背景
        if (kachaBackgroundImg != null)
        {
            GUIModule.SetSprite(kachaBackgroundImg, GetPartnerToSliceBackgroundName(itemAmount));
        }

        if (JobIcon != null)
        {
            JobIcon.gameObject.SetActive(false);
        }
        StartCoroutine(DelayShow());
    }

    /// <summary>
    /// Formats the amount as "x {0}", so 3 displays as "x 3".
    /// </summary>
    protected override void SetItemAmountText()
    {
        //顯示數量
        itemAmountText.text = string.Format(AMOUNT_STRING_FORMAT, itemAmount);
    }

    private void SetNameText(string _nameText)
    {
        nameText.text = _nameText;

        // 調整位置
        Vector3 newPos = nameText.transform.localPosition;
        // itemAmount comes from the base class; above 1 the name moves up to ITEM_NAME_Y,
        // otherwise it is centred at 0.
        newPos.y = itemAmount > 1 ? ITEM_NAME_Y : 0;
        nameText.transform.localPosition = newPos;
    }

    private string GetItemBackgroundName(ItemAmount itemAmount)
    {
        //這塊的圖片名稱，有很多重複的使用
        if (itemAmount.item.type == (int)Constants.ItemType.HOLY_TREASURE)
        {
            return kachaBackgroundEquipImgName[6];
        }
        if (itemAmount.item.type == (int)Constants.ItemType.EQUIPMENT)
        {
            switch (itemAmount.item.rare)
            {
                case 2:
                    return kachaBackgroundEquipImgName[1];
                case 3:
                    return kachaBackgroundEquipImgName[3];
                case 4:
                    return kachaBackgroundEquipImgName[4];
                case 5:
                    return kachaBackgroundEquipImgName[2];
                case 6:
                    return kachaBackgroundEquipImgName[5];
            }
        }
        if (itemAmount.item.type == (int)Constants.ItemType.SLICE_PARTNER) //角色碎片
        {
            return kachaBackgroundEquipImgName[0];
        }

        return kachaBackgroundEquipImgName[0];
    }

    private string GetPartnerToSliceBackgroundName(ItemAmount itemAmount)
    {
        if (itemAmount.item.type == (int)Constants.ItemType.SLICE_PARTNER) //角色碎片
        {
            PartnerData matchData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault((PartnerData x) =>
            {
                return x.sliceItem != null && x.sliceItem.id == itemAmount.itemId;
            });

            // initialRank 1 to 3 picks entries 1 to 3 of the partner table; other ranks and
            // non-slice items use the equipment table's index 0, which names the same sprite as
            // the partner table's index 0.
            switch (matchData.initialRank)
            {
                case 1:
                    return kachaBackgroundImgName[1];
                case 2:
                    return kachaBackgroundImgName[2];
                case 3:
                    return kachaBackgroundImgName[3];
            }
        }
        return kachaBackgroundEquipImgName[0];
    }

    private string GetPartnerBackground(Partner partner_)
    {
        // starRank 1 to 3 picks entries 1 to 3, and every other rank uses index 0.
        switch (partner_.starRank)
        {
            case 1:
                return kachaBackgroundImgName[1];
            case 2:
                return kachaBackgroundImgName[2];
            case 3:
                return kachaBackgroundImgName[3];
        }
        return kachaBackgroundImgName[0];
    }

    /// <summary>
    /// 必須依照實際算出來的畫面結果，重新排列UI
    /// </summary>
    private IEnumerator DelayShow()
    {
        // Waiting one frame lets the stars activated this frame take effect before their grid lays
        // them out.
        yield return null;

        // The first star's nearest UIGrid ancestor is repositioned; with no stars or no grid,
        // nothing happens.
        if (stars != null && stars.Length > 0 && stars[0] != null)
        {
            //重新排列星等
            UIGrid gridStar = stars[0].GetComponentInParent<UIGrid>();

            if (gridStar != null)
            {
                gridStar.Reposition();
            }
        }
    }

    public void OnDestroy()
    {
        StopCoroutine(DelayShow());
    }
    
}
