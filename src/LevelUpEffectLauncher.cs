/*
 * Shows the level-up popup. The three-argument overload looks up the old and new level rows and
 * the current AP, then calls the full overload. The full overload loads the popup prefab and a
 * sound, fills the window's before and after labels, attaches the close handler and plays the
 * sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelUpEffectLauncher
{
  public static void Launch()
  {
    // Starts the popup with fixed literal values and no close handler.
    TeldatiaThread.Start(LaunchRoutine(50, 51, 100, 200, 10, 15, 20, 20, null));
  }

  public static System.Collections.IEnumerator LaunchRoutine(int prevPlayerLv, int newPlayerLv, Action closeEventHandler)
  {
    var playerLevelTable = TeldatiaModuleManager.dataModule.LoadSourceData<PlayerLevelData>();
    // Both levels must exist in PlayerLevelData; FirstOrDefault yields null for a missing level,
    // and the maxAP reads below depend on it.
    var oldLv = playerLevelTable.FirstOrDefault(x => x.level == prevPlayerLv);
    var newLv = playerLevelTable.FirstOrDefault(x => x.level == newPlayerLv);

    var ap1 = TeldatiaModuleManager.dataModule.playerService.AP;
    // Current AP already includes the level-up bonus, so subtracting the bonus gives the before
    // value: AP 60 with a bonus of 20 shows 40 -> 60.
    var ap0 = ap1 - (int)ParameterData.Find(ParameterEnum.AP_LEVEL_UP);

    // Max AP and max friends go to the ap and friends labels; the current-AP pair goes to the
    // apPoints labels.
    return LaunchRoutine(prevPlayerLv, newPlayerLv, 
      oldLv.maxAP, newLv.maxAP, 
      oldLv.maxFriend, newLv.maxFriend, 
      ap0, ap1,
      closeEventHandler);
  }

  public static System.Collections.IEnumerator LaunchRoutine(int lv0, int lv1, int ap0, int ap1, int friends0, int friends1, int apPoints0, int apPoints1, Action closeEventHandler)
  {
    AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
    work.Add("LevelUpEffect");
    work.Add("se_clearing_rankup");
    // Both assets must finish loading before Load is called on them.
    yield return TeldatiaThread.inst.StartCoroutine(work.Wait());

    var prefab = work.Load<GameObject>("LevelUpEffect");
    var go = NGUITools.AddChild(ViewManager.Inst.UI_Root, prefab);
    TeldatiaUILabel.InitTeldatiaUILabel(go);

    var win = go.GetComponentInChildren<LevelUpEffectWindow>();
    win.lv0Label.text = lv0.ToString();
    win.lv1Label.text = lv1.ToString();
    win.ap0Label.text = ap0.ToString();
    win.ap1Label.text = ap1.ToString();
    win.friends0Label.text = friends0.ToString();
    win.friends1Label.text = friends1.ToString();
    win.apPoints0Label.text = apPoints0.ToString();
    win.apPoints1Label.text = apPoints1.ToString();
    win.closeEventHandler = closeEventHandler;

    var audioClip = work.Load<AudioClip>("se_clearing_rankup");
    TeldatiaModuleManager.audioMoule.PlaySE(audioClip);
  }
}
