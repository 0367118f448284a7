using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Mines (MineService): the player's two treasure mines, one of silver and one of diamonds. Mining
/// starts a dig of ANGEL_EYE_TREASURE_SPEND_TIME minutes whose output is the AngelEyeData amount of
/// the chosen country's level; the reward is taken once the dig is done, and the mine is free to dig
/// again.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int MINE_ERROR_NOT_FOUND = -192701;
    private const int MINE_ERROR_MINING = -192702;
    private const int MINE_ERROR_NOT_FINISHED = -192703;

    /// <summary>
    /// Mine.type: a silver mine, a diamond mine.
    /// </summary>
    private const int MINE_TYPE_MONEY = 0;
    private const int MINE_TYPE_SHOP_COIN = 1;

    /// <summary>
    /// The mines are kept between runs under this PlayerPrefs key.
    /// </summary>
    private const string MINE_KEY = "virtual_server_mines";

    private List<Mine> mines;

    private List<Mine> LoadMines()
    {
        if (mines == null)
        {
            AngelEyeGetAllMinePacketRes record = LoadRecord<AngelEyeGetAllMinePacketRes>(MINE_KEY);
            mines = record != null && record.mines.Count > 0 ? record.mines : new List<Mine>
            {
                new Mine { mineId = 1, mineSerial = 1, type = MINE_TYPE_MONEY },
                new Mine { mineId = 2, mineSerial = 2, type = MINE_TYPE_SHOP_COIN }
            };
        }
        return mines;
    }

    private void SaveMines()
    {
        AngelEyeGetAllMinePacketRes record = new AngelEyeGetAllMinePacketRes();
        record.mines.AddRange(LoadMines());
        SaveRecord(MINE_KEY, record);
    }

    private IEnumerator OnAngelEyeGetAllMinePacket(AngelEyeGetAllMinePacket packet)
    {
        AngelEyeGetAllMinePacketRes resPacket = new AngelEyeGetAllMinePacketRes();
        resPacket.mines.AddRange(LoadMines().Select(CopyOf));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnAngelEyeGetMinePacket(AngelEyeGetMinePacket packet)
    {
        AngelEyeGetMinePacketRes resPacket = new AngelEyeGetMinePacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        resPacket.errorCode = mine == null ? MINE_ERROR_NOT_FOUND : 0;
        resPacket.mine = CopyOf(mine);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Starts a dig on an idle mine.
    /// </summary>
    private IEnumerator OnAngelEyeMiningPacket(AngelEyeMiningPacket packet)
    {
        AngelEyeMiningPacketRes resPacket = new AngelEyeMiningPacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        if (mine == null)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FOUND;
        }
        else if (mine.finishTime > 0)
        {
            resPacket.errorCode = MINE_ERROR_MINING;
        }
        else
        {
            LoadAngelEye();
            AngelEyeData data = GetAngelEyeData();
            mine.output = data == null ? 0 : (mine.type == MINE_TYPE_MONEY ? data.sliverCoinAmountMin : data.diamondAmountMin);
            // The clock's own value at least, so that a dig of no length still reads as started.
            mine.finishTime = Math.Max(1, ServerNow + (long)ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) * 60000L);
            resPacket.errorCode = 0;
            resPacket.mine = CopyOf(mine);
            SaveMines();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays a finished dig's output and leaves the mine idle. MineService puts the reward in the bag.
    /// </summary>
    private IEnumerator OnAngelEyeGetMineRewardPacket(AngelEyeGetMineRewardPacket packet)
    {
        AngelEyeGetMineRewardPacketRes resPacket = new AngelEyeGetMineRewardPacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        if (mine == null)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FOUND;
        }
        else if (mine.finishTime <= 0 || mine.finishTime > ServerNow)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FINISHED;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.reward = NewAcquisition(mine.type == MINE_TYPE_MONEY ? ItemId.MONEY : ItemId.SHOP_COIN, mine.output);
            mine.finishTime = 0;
            mine.output = 0;
            SaveMines();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The diary of the player's mines: robberies by other players, of which this single-player
    /// server has none.
    /// </summary>
    private IEnumerator OnAngelEyeGetDiaryPacket(AngelEyeGetDiaryPacket packet)
    {
        AngelEyeGetDiaryPacketRes resPacket = new AngelEyeGetDiaryPacketRes();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
