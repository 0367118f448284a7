/*
 * Team pane for one of the player's own mines, titled with the player's nickname and the
 * three-digit serial.
 */
using Packet;

public class MineGuardTeamPane : MineBaseTeamPane
{
    public void SetTeam(Mine _mine, int _locate)
    {
        base.SetTeam(_mine, _locate);
    }

    
    protected override string GetMineName()
    {
        if (mine == null)
        {
            return "尚未發現寶藏坑";
        }

        var ownerName = TeldatiaModuleManager.dataModule.playerService.Nickname;
        return string.Format("「{0}」的寶藏坑{1}", ownerName, mine.mineSerial.ToString().PadLeft(3, '0'));
    }
    

    /// <summary>
    /// Empty, so at time-up the countdown label just stops updating.
    /// </summary>
    protected override void OnTimeUp()
    {
    }
}
