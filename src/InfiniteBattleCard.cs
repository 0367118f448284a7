/*
 * Shows one card in the post-battle card pick. SetStartCard fills the rank-point bonus, item
 * amount, name and icon from a card entry and remembers the clearing controller. OnClick reports
 * this card's index back to that controller. After a pick, SetEndCard redraws the same widgets
 * from the battle result packet held by the infinite service, so the picked card shows the actual
 * reward. Icons are loaded by a coroutine, so they can appear after the text.
 */
using UnityEngine;
using Packet;

public class InfiniteBattleCard : MonoBehaviour
{
    public int cardIndex;
    /// <summary>
    /// Assigned only in SetStartCard, so OnClick needs SetStartCard to have run first.
    /// </summary>
    private InfiniteBattleClearing infiniteBattleClearing;
    public UILabel rankPointText;
    public UITexture itemIconTexture;
    public UILabel itemNumberText;
    public UILabel itemNameText;

    public void SetStartCard(InfiniteBattleClearing _infiniteBattleClearing, Packet.InfiniteCard infiniteCard)
    {
        infiniteBattleClearing = _infiniteBattleClearing;
        // The ratio is a percentage, and only its part above 100 is shown: a ratio of 150 displays
        // 50.
        rankPointText.text = TeldatiaModuleManager.dataModule.GetGameText ("INFINITE_CLEAR_CARD_RANKPOINT" , (infiniteCard.ratio - 100));
        itemNumberText.text = infiniteCard.item.amount.ToString();
        itemNameText.text = infiniteCard.item.item.name;
        // Loaded on the shared TeldatiaThread runner, so the texture may arrive after this method
        // returns.
        TeldatiaThread.inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(infiniteCard.item.item.spriteName, tex =>
                                                                           {
                                                                               itemIconTexture.mainTexture = tex;
                                                                           }));
    }

    public void OnClick()
    {
        // cardIndex must match this card's position in the controller's cards array, because
        // ClickCard uses it to index that array and to pick the flip animation.
        infiniteBattleClearing.ClickCard(cardIndex);
    }

    public void SetEndCard()
    {
        InfiniteBattleResultPacketRes resultPacket = TeldatiaModuleManager.dataModule.infiniteService.infiniteBattleResultPacketRes;
        // The ratio is cast to int before 100 is subtracted, so any fraction is dropped before the
        // bonus is shown.
        rankPointText.text = TeldatiaModuleManager.dataModule.GetGameText ("INFINITE_CLEAR_CARD_RANKPOINT" , ((int) resultPacket.ratio - 100));
        itemNumberText.text = resultPacket.reward.amount.ToString();
        itemNameText.text = resultPacket.reward.detail.name;
        // Called for the picked card only, so the icon is replaced with the rewarded item's
        // sprite.
        TeldatiaThread.inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(resultPacket.reward.detail.spriteName, tex =>
                                                                           {
                                                                               itemIconTexture.mainTexture = tex;
                                                                           }));
    }
}
