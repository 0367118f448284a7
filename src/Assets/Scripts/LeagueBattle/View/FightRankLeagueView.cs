/*
 * Fills one league's row on the ranking screen with its name, its win, lose and tie counts and a
 * victory marker. It loads the league icon through LeagueBattleView.LoadIcon only while the object
 * is active in the hierarchy.
 */
using UnityEngine;
using Packet;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 幫派勝敗介面物件
    /// </summary>
    public class FightRankLeagueView : BaseComponet
    {
        public UILabel labelName;
        public UILabel labelWin;
        public UILabel labelLose;
        public UILabel labelTie;
        public GameObject gbVictory;
        public UITexture textureMyIcon;

        public void UpdateView(LeagueBattleLeagueData data, bool win)
        {
            labelName.text = data.leagueName;
            labelWin.text = data.leagueWin + string.Empty;
            labelLose.text = data.leagueLose + string.Empty;
            labelTie.text = data.leagueTie + string.Empty;
            gbVictory.SetActive(win);

            // An inactive row keeps whatever texture it already had.
            if (gameObject.activeInHierarchy)
            {
                LeagueBattleView.LoadIcon(this, data.leaguePartnerId, textureMyIcon);
            }
        }
    }
}
