/*
 * Runs the clearing screen after an infinite battle. Both open methods activate the object, hook
 * the finish button (to the battle view's finish handler or to Close), and start clearingRoutine.
 * The routine fills the round and rank-point labels, deals four cards from the result packet, and
 * shows the card layer after half a second. It then waits each frame for a pick and shows the
 * finish button one second later. ClickCard locks the pick, reveals and animates the chosen card,
 * scales the rank point by the result ratio and adds the reward to the bag. Close re-enables the
 * cards and hides the screen, but only after a pick.
 */
using UnityEngine;
using System.Collections;
using Packet;

public class InfiniteBattleClearing : MonoBehaviour
{
	[Tooltip("突破回合字")]
    public UILabel roundText;
	[Tooltip("積分文字")]
    public UILabel rankPointText;
	[Tooltip("本周回合字")]
    public UILabel weekRoundText;
	[Tooltip("本周積分字")]
    public UILabel weekRankPointText;
	[Tooltip("New文字")]
    public GameObject newImg;
	
	[Tooltip("卡牌上層")]
    public GameObject cardTop;
	[Tooltip("卡牌陣列")]
    public InfiniteBattleCard[] cards;
	[Tooltip("卡牌背面")]
    public UISprite[] cardsBack;
	
	[Tooltip("完成按鈕")]
    public GameObject finishBtn;
	[Tooltip("開牌特效")]
    public GameObject openCardEffect;

    /// <summary>
    /// clickCard ends the routine's wait loop, and isClickCard blocks a second pick and gates
    /// Close; Close resets both.
    /// </summary>
    private bool clickCard = false;
    private IInfiniteBattleService infiniteService;
    private bool isClickCard;

    void Start()
    {
    }

    public void OnBattleViewOpen()
    {
        gameObject.SetActive(true);
		
        EventDelegate.Add(finishBtn.GetComponent<UIButton>().onClick, ((InfiniteBattleView) BattleView.instance).OnClickFinishButton);
		StartCoroutine(clearingRoutine());
		
        openCardEffect.SetActive(false);
    }

    public void OnHomeViewOpen()
    {
        gameObject.SetActive(true);

        EventDelegate.Add(finishBtn.GetComponent<UIButton>().onClick, Close);
		StartCoroutine(clearingRoutine());
		
        openCardEffect.SetActive(false);
    }
	
	IEnumerator clearingRoutine()
	{
        infiniteService = TeldatiaModuleManager.dataModule.infiniteService;
		roundText.text = infiniteService.currentMaxRound.ToString();
        rankPointText.text = infiniteService.battleRankPoint.ToString();
        weekRoundText.text = infiniteService.WeekRound.ToString();
        weekRankPointText.text = infiniteService.WeekPoint.ToString();
        ShowNewImg();
        SetAllCard();

        yield return new WaitForSeconds(0.5f);
		cardTop.SetActive(true);
		// Polled once per frame until ClickCard sets clickCard.
		while(!clickCard)
			yield return new WaitForEndOfFrame();
		
        yield return new WaitForSeconds(1f);
        finishBtn.SetActive(true);
	}

    void SetAllCard()
    {
        InfiniteBattleResultPacketRes resultPacket = infiniteService.infiniteBattleResultPacketRes;
        // Exactly four cards are dealt, so both cards and resultPacket.cards need at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            cards[i].SetStartCard(this, resultPacket.cards[i]);
        }
    }

    public void ClickCard(int index)
    {
        // After one pick, further clicks do nothing until Close clears the flag.
        if(isClickCard)return;
        foreach (var card in cards)
        {
            // Only the picked card keeps its collider, so the other cards stop taking clicks.
            if(card != cards[index])
                card.GetComponent<BoxCollider>().enabled = false;
        }
        isClickCard = true;
        cards[index].SetEndCard();
        clickCard = true;
        Animator ani = cardTop.GetComponent<Animator>();
        // Indices 0 to 3 map to AnimaCard01 to AnimaCard04; any other index plays nothing.
        switch (index)
        {
            case 0:
                ani.Play("AnimaCard01");
                break;
            case 1:
                ani.Play("AnimaCard02");
                break;
            case 2:
                ani.Play("AnimaCard03");
                break;
            case 3:
                ani.Play("AnimaCard04");
                break;
        }
        
        openCardEffect.transform.position = cards[index].transform.position;
        openCardEffect.SetActive(true);

        InfiniteBattleResultPacketRes resultPacket = infiniteService.infiniteBattleResultPacketRes;
        float ratio = resultPacket.ratio;
        // For example, 1000 points at ratio 150 gives 1500; the int cast truncates, so 333 at 150
        // gives 499.5 and becomes 499.
        var point = (int)(infiniteService.battleRankPoint * ratio/100f);
        infiniteService.SetBattleRankPoint(point);
        rankPointText.text = infiniteService.battleRankPoint.ToString();
        // Checked again after scaling, so New appears if the picked card pushed the points past
        // the weekly value.
        ShowNewImg();
        TeldatiaModuleManager.dataModule.bagService.AddItem(resultPacket.reward, true);
    }

    private void ShowNewImg()
    {
        // Strictly greater: a score equal to the weekly value hides New.
        if (infiniteService.battleRankPoint > infiniteService.WeekPoint)
        {
            newImg.SetActive(true);
        }
        else
        {
            newImg.SetActive(false);
        }
    }

    void Close()
    {
        // Before a pick nothing is reset, so the screen stays open.
        if(!isClickCard)return;
        for (int i = 0; i < 4; i++)
        {
            cards[i].GetComponent<BoxCollider>().enabled = true;
            cardsBack[i].color = Color.white;
        }
        isClickCard = false;
        clickCard = false;
        cardTop.SetActive(false);
        finishBtn.SetActive(false);
        gameObject.SetActive(false);
    }
}
