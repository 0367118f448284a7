/*
 * Drives the league-battle entrance on the home page. CheckOpen caches the data module and shows
 * the entrance only when the player is in a league and the territory-war system is Ready. Update
 * does nothing until CheckOpen has run. After that, each frame picks a phase message and effect
 * from the battle time state and shows a countdown from LeagueBattleTimeSpan.
 */
using  System;
using  UnityEngine;


public class HomepageLeagueBattleEntrance : MonoBehaviour 
{
    [SerializeField]
    private GameObject LeagueBattleEffect;                                  // 戰鬥中特效
    [SerializeField]
    private GameObject LeagueBattleNoEffect;                                // 非戰鬥中
    [SerializeField]
    private UIButton LeagueLeagueBattleBtn;                                 // 聯盟戰Btn
    [SerializeField]
    private GameObject LeagueBattleTime;                                    // 聯盟戰Timer顯示塊
    [SerializeField]
    private UILabel LeagueBattleTimeString;                                 // 聯盟戰Timer字串
    [SerializeField]
    private UILabel LeagueBattleMessage;                                    // 聯盟戰階段訊息
    private DataModule dataModule;

    private void Update()
    {
        // dataModule is assigned only in CheckOpen.
        if(dataModule == null)
        {
            return;
        }

        if (!dataModule.leagueService.IsAlreadyJoin())
        {
            return;
        }

        if (dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.LEAGUE_TERRITORY_WAR)== SystemIdService.SystemOpenState.Ready)
        {
            // When not joined, only the message changes, and the effect objects keep whatever an
            // earlier frame set.
            if (!dataModule.leagueService.IsJoinBattle)
            {
                LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_UNJOIN");
            }
            else
            {
                switch (dataModule.leagueService.BattleTimeState)
                {
                    case Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Fight:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_FIGHTING");
                        LeagueBattleEffect.SetActive(true);
                        LeagueBattleNoEffect.SetActive(false);
                        break;
                    case Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_JOINED");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;
                    case Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Over:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_FINISHED");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;
                    case Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Pair:
                        LeagueBattleMessage.text = dataModule.GetGameText("LEAGUE_BATTLE_PAIRING");
                        LeagueBattleEffect.SetActive(false);
                        LeagueBattleNoEffect.SetActive(true);
                        break;
                }
            }
            
            if( LeagueBattleTime != null)
            {
                LeagueBattleTime.SetActive(true);
                TimeSpan timeSpan = dataModule.leagueService.LeagueBattleTimeSpan();
                // A negative span means the countdown has run out. The timer is hidden, and while
                // the player is still unjoined in the Join state, GetBattleOpenState is requested
                // on every frame the condition holds.
                if ( timeSpan.Ticks < 0 )
                {
                    if (!dataModule.leagueService.IsJoinBattle
                        && dataModule.leagueService.BattleTimeState == Packet.LeagueBattleGetBattleOpenStateByLeaguePacketRes.LeagueTimeState.Join)
                    {
                        dataModule.leagueService.GetBattleOpenState();
                    } 
                        
                    LeagueBattleTime.SetActive(false);
                    return;
                }
                
                // Example: 1 day 3 h 20 m uses the day format with (1, 3, 20), while 0 days 2 h 5
                // m 9 s uses the other format with (2, 5, 9).
                if (timeSpan.Days > 0)
                {
                    LeagueBattleTimeString.text = dataModule.GetGameText("LEAGUE_BATTLE_TIME_FORMAT_DAY",timeSpan.Days,timeSpan.Hours,timeSpan.Minutes);
                }
                else
                {
                    LeagueBattleTimeString.text = dataModule.GetGameText("LEAGUE_BATTLE_TIME_FORMAT_SECOND",timeSpan.Hours,timeSpan.Minutes,timeSpan.Seconds);
                }
            }
        }
        else
        {
            // Outside the Ready state, the fight effect is turned off and the timer is hidden.
            LeagueBattleEffect.SetActive(false);
            LeagueBattleNoEffect.SetActive(true);
            if (LeagueBattleTime != null)
            {
                LeagueBattleTime.SetActive(false);
            }
        }
    }

    public void CheckOpen()
    {
        dataModule = TeldatiaModuleManager.dataModule;
        var showEntance = dataModule.leagueService.IsAlreadyJoin() 
            && dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.LEAGUE_TERRITORY_WAR) == SystemIdService.SystemOpenState.Ready;

        // An inactive object receives no Update calls, so only a later CheckOpen call can show the
        // entrance again.
        this.gameObject.SetActive(showEntance);
    }
}
