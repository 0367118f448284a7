/*
 * Static helpers for the player's nickname and account requests. Ban words and the two random name
 * lists are fetched from the player service on first read and kept in static fields until
 * ReleaseData clears them and removes the three response handlers. CheckNicknameRule validates a
 * name locally and returns 1 when it passes, 0 when it is empty, or a negative code. GetRandomName
 * retries until a generated name passes that check. Each Send method registers a handler for its
 * response type and then sends the request.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using Packet;

public class AccountInfoManager
{
    /// <summary>
    /// A null cache means the list has not been fetched yet. ReleaseData sets all three back to
    /// null, so the next property read asks the player service again.
    /// </summary>
    private static string[] banWords;
    private static string[] firstNames;
    private static string[] secondNames;

    private static string[] BanWords
    {
        get
        {
            if (banWords == null)
            {
                banWords = TeldatiaModuleManager.dataModule.playerService.GetBanWord();
            }
            return banWords;
        }
    }

    private static string[] FirstNames
    {
        get
        {
            if (firstNames == null)
            {
                firstNames = TeldatiaModuleManager.dataModule.playerService.GetRandomFirstName();
            }

            return firstNames;
        }
    }

    private static string[] SecondNames
    {
        get
        {
            if (secondNames == null)
            {
                secondNames = TeldatiaModuleManager.dataModule.playerService.GetRandomSecondName();
            }
            return secondNames;
        }
    }

    /// <summary>
    /// 最後的釋放 清除抓取來的資料設為null
    /// </summary>
    public static void ReleaseData()
    {
        banWords = null;
        firstNames = null;
        secondNames = null;
        var networkModule = TeldatiaModuleManager.networkModule;
        networkModule.RemovePacketHandler <ChangeNicknamePacketRes>();
        networkModule.RemovePacketHandler<ExchangeCodePacketRes>();
        networkModule.RemovePacketHandler<ChangeLeaderPartnerPacketRes>();
    }

    /// <summary>
    /// 驗證暱稱格式
    /// </summary>
    /// <param name="nickname">Nickname.</param>
    public static int CheckNicknameRule(string nickname)
    {
        //空白字串
        if (nickname == string.Empty)
        {
            return 0;
        }
        // Both the ASCII space and the full-width space U+3000 are rejected here. Other separators
        // such as tabs reach the regex below and fail there.
        if (nickname.Contains(" ") || nickname.Contains("　"))
        {
            return -220201;
        }
        // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
        // uses two units of the limit.
        if (nickname.Length > ParameterData.Find(ParameterEnum.PLAYER_NAME_MAX_CHARACTER))
        {
            return -220202;
        }
        // Any ban word that appears anywhere inside the nickname rejects it, not only an exact
        // match. Null entries in the list are skipped.
        var banWord = BanWords.Where(x => (x != null ? (nickname.IndexOf(x) != -1) : false)).FirstOrDefault();
        if (banWord != null)
        {
            return -220203; 
        }

        // The pattern matches any non-word character or an underscore. Letters, including
        // non-Latin ones, and digits pass, but "Hero_1" or "A.B" fail with the same code as a ban
        // word.
        Regex regex = new Regex(@"[\W_]+", RegexOptions.IgnoreCase);
        if (regex.IsMatch(nickname))
        {
            return -220203; 
        }
        return 1;    
    }

    public static string GetRandomName()
    {
        string randomName = string.Empty;
        // A first name and a second name are picked at random and joined. Random.Range with int
        // bounds excludes the upper bound, so both indices stay inside their lists. The loop
        // repeats until the joined name returns 1.
        do
        {
            int firstRandomNum = UnityEngine.Random.Range(0, FirstNames.Length);
            int secondRandomNum = UnityEngine.Random.Range(0, SecondNames.Length);
            randomName = FirstNames[firstRandomNum] + SecondNames[secondRandomNum];
        }
        while (CheckNicknameRule(randomName) != 1);
        return randomName;
    }

    public static void SendChangeNicknamePacket(string nickname, Action<bool> callback)
    {
        ChangeNicknamePacket packet = new ChangeNicknamePacket() { nickname = nickname };

        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        // The handler is registered before the packet is sent, so the response cannot arrive
        // before anything listens for it.
        networkModule.AddPacketHandler<ChangeNicknamePacketRes>(delegate (ChangeNicknamePacketRes resPacket)
        {
            if (resPacket.errorCode != 0)
            {
                if (resPacket.errorCode == -220203)
                {
                    //顯示不能使用這個暱稱
                    NewMessageWindow.Basic(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    TeldatiaModuleManager.dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                    true);
                }
                else if (resPacket.errorCode == -220202)
                {
                    NewMessageWindow.Basic(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    TeldatiaModuleManager.dataModule.GetGameText("NICKNAME_TOO_LONG"),
                    true);
                }
                else if (resPacket.errorCode == -220201)
                {
                    // The space error (-220201) shows the same ban-word text as -220203. Any code
                    // other than the three nickname codes falls to the generic error-code window.
                    NewMessageWindow.Basic(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    TeldatiaModuleManager.dataModule.GetGameText("NICKNAME_HAS_BAN_WORD"),
                    true);
                }
                else
                {
                    NewMessageWindow.ErrorCode(
                    TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                    resPacket.errorCode,
                    true);
                }

                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            else
            {
                // The response does not carry the name, so the captured requested nickname is
                // written to the local player data only after an error code of 0.
                TeldatiaModuleManager.dataModule.playerService.Nickname = nickname;
                if (callback != null)
                {
                    callback(true);
                }
                return;
            }
        }, 1);
        networkModule.SendPacket(packet, true);
    }

    public static void SendExchangeCodePacket(string exchangeCode, Action<int> callback)
    {
        ExchangeCodePacket packet = new ExchangeCodePacket() { exchangeCode = exchangeCode };

        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        // The raw error code is passed to the caller unchanged and no message is shown, so the
        // caller decides how to present failures.
        networkModule.AddPacketHandler<ExchangeCodePacketRes>(delegate (ExchangeCodePacketRes resPacket)
        {
            if (callback != null)
            {
                callback(resPacket.errorCode);
            }
            return;
        }, 1);
        networkModule.SendPacket(packet, true);
    }

    public static void SendChangeLeaderPartnerPacket(long heroID,Action<int> callback)
    {
        ChangeLeaderPartnerPacket packet = new ChangeLeaderPartnerPacket()
        {
            partnerId = heroID
        };

        INetworkModule networkModule = TeldatiaModuleManager.networkModule;
        // The pattern is the same as the exchange-code request: the requested partner id is sent
        // and the server's error code is forwarded to the callback.
        networkModule.AddPacketHandler<ChangeLeaderPartnerPacketRes>((resPacket) =>
        {
            if (callback != null)
            {
                callback(resPacket.errorCode);
            }
        }, 1);
        networkModule.SendPacket(packet, true);
    }
}
