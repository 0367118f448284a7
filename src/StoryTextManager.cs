/*
 * Manages the text boxes of story playback: a stack of dialog boxes and a list of off-screen
 * narration boxes, both filled by Preload. For each story step the caller runs Init, which keeps
 * or recycles the box in use. ShowText then picks a narration or dialog box by storyData.textBg
 * and plays the text. TextFF skips ahead, and TextExit may dismiss the speaker's dialog. Each
 * stage reports back by setting a status on StorySystem.Inst, and useText holds the box now
 * showing text across these calls. Preload must finish before ShowText, which pops from and
 * indexes into the pools Preload fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// StorySystem 劇情文字管理小工具
/// </summary>
public class StoryTextManager : MonoBehaviour
{
    /// <summary>
    /// 旁白框資源名稱：StoryOffScreen_00{0}。
    /// </summary>
    private const string OFFSCREEN_ASSET = "StoryOffScreen_00{0}";
    /// <summary>
    /// 要產生的對話框數量。
    /// </summary>
    private const int DIALOG_INST_COUNT = 5;

    /// <summary>
    /// 對話框父物件。
    /// </summary>
    [SerializeField]
    private Transform dialogParent;
    /// <summary>
    /// 旁白框父物件。
    /// </summary>
    [SerializeField]
    private Transform offScreenParent;

    /// <summary>
    /// 對話框堆疊。
    /// </summary>
    private Stack<StoryDialog> storyDialogPool;
    /// <summary>
    /// 旁白框陣列。
    /// </summary>
    private List<StoryOffScreen> storyOffScreenPool;

    /// <summary>
    /// 正在使用的已播放的對話資料。
    /// </summary>
    private StoryTextAbstract useText;
    /// <summary>
    /// 劇情資料。
    /// </summary>
    private StoryData storyData;

    /// <summary>
    /// 預載劇情文字。
    /// </summary>
    public IEnumerator Preload()
    {
        // 先隱藏所有對話框
        ShowOffScreen(false);
        ShowDialog(false);
        // 清除所有使用中的文字
        if (useText != null)
        {
            // The box in use is destroyed rather than recycled because both pools are rebuilt
            // below.
            DestroyImmediate(useText.gameObject);
            useText = null;
        }
        // 清除所有對話框
        if (storyDialogPool != null)
        {
            // Destroys each pooled dialog; a popped dialog is no longer in the stack, which is why
            // useText was handled separately above.
            foreach (StoryDialog dialog in storyDialogPool)
            {
                // Entries that Unity reports as destroyed compare equal to null and are skipped.
                if (dialog == null) continue;
                DestroyImmediate(dialog.gameObject);
            }
        }
        // 清除所有旁白框
        if (storyOffScreenPool != null)
        {
            foreach (StoryOffScreen offScreen in storyOffScreenPool)
            {
                if (offScreen == null) continue;
                DestroyImmediate(offScreen.gameObject);
            }
        }
        // 預載對話框
        yield return StartCoroutine(PreloadDialog());
        // 預載旁白
        yield return StartCoroutine(PreloadOffScreen());
    }

    /// <summary>
    /// 初始化。
    /// </summary>
    public void Init(StoryData _storyData)
    {
        // Kept for ShowText, TextFF and TextExit of the same step.
        storyData = _storyData;
        // text 沒有值時，隱藏文字框
        if (StorySystem.IsFieldNull(_storyData.text))
        {
            ShowOffScreen(false);
            ShowDialog(false);
            // Only a dialog box goes back to the stack; a narration box belongs to
            // storyOffScreenPool and is just dropped from useText.
            if (useText != null && useText is StoryDialog)
            {
                RecycleDialog((StoryDialog)useText);
            }
            useText = null;
        }
        else
        {
            ShowOffScreen(false);
            if (useText == null)
            {
                ShowDialog(false);
            }
            else
            {
                // Only textBg 3, 4 or 5 keeps a dialog in use visible; any other value, e.g. 1,
                // recycles it and hides the dialog parent.
                bool isSpecialDialog = _storyData.textBg.Equals(3) || _storyData.textBg.Equals(4) || _storyData.textBg.Equals(5);
                // 使用中的是對話框時：新文字也是對話框就保留顯示，否則回收
                if (useText is StoryDialog)
                {
                    if (!isSpecialDialog)
                    {
                        RecycleDialog((StoryDialog)useText);
                        useText = null;
                    }
                    ShowDialog(isSpecialDialog);
                }
                // 使用中的是旁白時：隱藏對話框並清空使用中的文字
                else
                {
                    // A narration box in use is simply released; its parent was already hidden
                    // above.
                    useText = null;
                    ShowDialog(false);
                }
            }
        }
        // Reports to StorySystem that text setup for this step is done, whichever branch ran.
        StorySystem.Inst.SetStatus(StorySystem.StoryStatus.InitTextEnd);
    }

    /// <summary>
    /// 顯示劇情文字。
    /// </summary>
    public void ShowText()
    {
        // text 沒有值時，不做文字相關執行
        if (StorySystem.IsFieldNull(storyData.text))
        {
            ShowOffScreen(false);
            ShowDialog(false);
            // With no text the step ends at once, so the story flow does not wait on a box that
            // never plays.
            OnTextEnd();
            return;
        }
        System.Action showDialog = () =>
        {
            ShowDialog(true);
            ShowOffScreen(false);
            // 先回收使用中的對話框，再播放
            if (useText != null)
            {
                RecycleDialog((StoryDialog)useText);
            }
            // Stack.Pop throws on an empty stack, so Preload must have filled it first.
            useText = storyDialogPool.Pop();
            // OnTextEnd is passed as the finish callback, so the box sets the TextEnd status when
            // its text is done.
            useText.ShowText(storyData, OnTextEnd);
            useText.gameObject.SetActive(true);
        };
        System.Action showOffScreen = () =>
        {
            ShowOffScreen(true);
            ShowDialog(false);
            // Only the narration box at index textBg is active; e.g. textBg 1 activates the second
            // loaded box and hides the rest.
            for (int i = 0; i < storyOffScreenPool.Count; ++i)
            {
                storyOffScreenPool[i].gameObject.SetActive(i.Equals(storyData.textBg));
            }
            // textBg is used directly as the list index, so it must be below the number of
            // narration boxes loaded.
            storyOffScreenPool[storyData.textBg].ShowText(storyData, OnTextEnd);
            useText = storyOffScreenPool[storyData.textBg];
        };
        // 依文字框類型顯示
        switch ((StoryEnum.TextFrame)storyData.textBg)
        {
            case StoryEnum.TextFrame.OffScreenNone:
            case StoryEnum.TextFrame.OffScreenLow:
            case StoryEnum.TextFrame.OffScreenHigh:
                // 使用旁白框處理
                showOffScreen();
                break;
            case StoryEnum.TextFrame.DialogLow:
            case StoryEnum.TextFrame.DialogHigh:
            case StoryEnum.TextFrame.DialogOS:
                // 使用對話框，都是用同一個框展示
                showDialog();
                break;
            default:
                // An undefined frame type throws rather than leaving the step without text or an
                // end status.
                throw new System.NotSupportedException("尚未定義 StoryEnum.TextFrame 類型：" + (StoryEnum.TextFrame)storyData.textBg);
        }
    }

    /// <summary>
    /// 快轉。
    /// </summary>
    public void TextFF()
    {
        if (StorySystem.IsFieldNull(storyData.text))
        {
            // With no text there is no box to skip, so the step ends directly.
            OnTextEnd();
            return;
        }
        // With text set, useText is the box assigned by ShowText, which skips its own text to the
        // end.
        useText.TextFF();
    }

    /// <summary>
    /// 關閉說話人文字。
    /// </summary>
    public void TextExit()
    {
        // 沒有要關閉文字時，或使用的文字框不是對話框，就直接呼叫結束
        if (StorySystem.IsFieldNull(storyData.exits) || !(useText is StoryDialog))
        {
            // The TextExitEnd status is set on every path so the story flow can continue.
            StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextExitEnd);
            return;
        }
        // 找出要關閉說話人文字的角色 ID
        List<long> exits = storyData.exits.Split(',').Select(x => long.Parse(x)).ToList();
        // 只在要關閉的列表中找到劇情發話者時，才關閉文字
        if (exits.Contains(storyData.speaker))
        {
            // The dialog is recycled only when the speaker is among the parsed ids; e.g. with
            // exits "3,7", speaker 7 closes it and speaker 5 leaves it shown.
            RecycleDialog((StoryDialog)useText);
            StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextExitEnd);
            useText = null;
        }
        else
        {
            StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextExitEnd);
        }
    }

    /// <summary>
    /// 預載對話框。
    /// </summary>
    private IEnumerator PreloadDialog()
    {
        // A new stack replaces the old one, whose boxes Preload has just destroyed.
        storyDialogPool = new Stack<StoryDialog>();
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(StoryDialog).Name, prefab =>
        {
            if (prefab == null)
            {
                TeldatiaDebug.LogWarning("StoryTextManager.PreloadDialog()：欲產生的對話框AssetId『" + typeof(StoryDialog).Name + "』不在資源內！請找 UI 視覺 Ivy 協助處理！");
                return;
            }
            // DIALOG_INST_COUNT copies are created hidden and pushed, so after a full load the
            // stack holds five boxes.
            for(int i = 0; i < DIALOG_INST_COUNT; ++i)
            {
                StoryDialog dialog = CreateUtils.CreateByPrefab<StoryDialog>(prefab, dialogParent);
                if (dialog == null)
                {
                    TeldatiaDebug.LogWarning("StoryTextManager.PreloadDialog()：欲產生的對話框AssetId『" + typeof(StoryDialog).Name + "』沒有<StoryDialog>腳本，請找前端技術 Kent 協助處理！");
                    // Returning here stops further copies; those already pushed stay in the stack.
                    return;
                }
                dialog.gameObject.SetActive(false);
                storyDialogPool.Push(dialog);
            }
        }));
        StorySystem.Log("StoryTextManager.PreloadDialog()：預載對話框結束！共有「" + DIALOG_INST_COUNT + "」個對話框！");
    }

    /// <summary>
    /// 預載旁白。
    /// </summary>
    private IEnumerator PreloadOffScreen()
    {
        storyOffScreenPool = new List<StoryOffScreen>();
        List<string> offScreenTypeNames = new List<string>(2)
        {
            string.Format(OFFSCREEN_ASSET, "01"),
            string.Format(OFFSCREEN_ASSET, "02"),
            string.Format(OFFSCREEN_ASSET, "03"),
        };
        // Loads each narration prefab in turn, so the list order follows the order of the names,
        // which is what textBg indexes.
        foreach (string typeName in offScreenTypeNames)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeName, prefab =>
            {
                if (prefab == null)
                {
                    TeldatiaDebug.LogWarning("StoryTextManager.PreloadOffScreen()：欲產生的旁白框AssetId『" + typeName + "』不在資源內！請找 UI 視覺 Ivy 協助處理！");
                    return;
                }
                StoryOffScreen offScreen = CreateUtils.CreateByPrefab<StoryOffScreen>(prefab, offScreenParent);
                if (offScreen == null)
                {
                    TeldatiaDebug.LogWarning("StoryTextManager.PreloadOffScreen()：欲產生的旁白框AssetId『" + typeName + "』沒有<StoryOffScreen>腳本，請找前端技術 Kent 協助處理！");
                    return;
                }
                // Narration boxes are not deactivated here; ShowText decides which one is active.
                storyOffScreenPool.Add(offScreen);
            }));
        }
    }

    /// <summary>
    /// 文字播放結束。
    /// </summary>
    private void OnTextEnd()
    {
        StorySystem.Inst.SetStatus(StorySystem.StoryStatus.TextEnd);
    }

    /// <summary>
    /// 顯示關閉對話框。
    /// </summary>
    private void ShowDialog(bool isActive)
    {
        // Toggles only the parent, so pooled boxes keep their own active state.
        dialogParent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 顯示關閉旁白。
    /// </summary>
    private void ShowOffScreen(bool isActive)
    {
        offScreenParent.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 回收對話框物件。
    /// </summary>
    /// <param name="dialog"></param>
    private void RecycleDialog(StoryDialog dialog)
    {
        // Hidden before being pushed back, so a later Pop starts from an inactive box that
        // ShowText activates.
        dialog.gameObject.SetActive(false);
        storyDialogPool.Push(dialog);
    }
}
