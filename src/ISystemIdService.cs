/*
 * Changes views by system enum or its string name and checks whether a system is open, with
 * showNotOpenMessage defaulting to true. SetSystemClosePacket takes a switch response and
 * IsServerClosed queries per system.
 */
using Packet;
using UnityEngine;

public interface ISystemIdService {
    void ChangeViewBySystemEnumName(string _enumName);

    void ChangeViewBySystemEnumName(SystemIdEnum enum_);

    void AchievementCanChangeView(int id);

    SystemIdData GetSystemIdDataByKey(int key);

    /// <summary>
    /// 檢查系統是否開放
    /// </summary>
    /// <param name="_enumName">系統檢查表的 enumName 欄位</param>
    /// <param name="showNotOpenMessage">false 只做檢查 ; true 檢查 + 不開放提示視窗</param>
    /// <returns></returns>
    bool CheckSystemOpenState(string _enumName, bool showNotOpenMessage = true);
    /// <summary>
    /// Enum overload of the string check above, with the same default for showNotOpenMessage.
    /// </summary>
    bool CheckSystemOpenState(SystemIdEnum systemId, bool showNotOpenMessage = true);

    SystemIdService.SystemOpenState GetSystemOpenState(SystemIdEnum systemId);

    void SetSystemClosePacket(CheckSystemSwitchPacketRes packet);

    bool IsServerClosed(SystemIdEnum systemId);
}
