/*
 * Runs the mail screen. A static entry point loads or reuses a single window instance. Initialize
 * finds or adds a MailManager and sends either the new-list or the old-list request, depending on
 * how the local mail count compares with the remote one. ShowList is the shared refresh routine:
 * it builds a batched icon texture once per open, resizes the grid so it has one row per entry in
 * MailList, and binds each row to its mail. Reading, receiving and deleting mail send packets
 * through MailManager, and their results lead back to ShowList. TextEffect, at the end, sets a
 * label, plays an animation and schedules a named call one second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// Class that is used to instantiate the mail window.
/// </summary>
public class MailWindow : FrontView
{
    #region LongPress 1.信箱列表訊息
    [Tooltip("信件列表視窗")]
    public GameObject MailListWindow;
    [Tooltip("一般信件內容視窗")]
    public GameObject MailNormalWindow;
    [Tooltip("信件內容管理")]
    public MailInfo MailInfoController;
    [Tooltip("信件列表的捲動")]
    public UIScrollView MailListScrollView;
    [Tooltip("信件列表的項目")]
    public GameObject MailListItem;

    //LongPress 顯示信件訊息
    [Tooltip("信件數量訊息")]
    public UILabel MailAmountMessage;
    [Tooltip("信件數量")]
    public UILabel[] MailAmountText;
    [Tooltip("可保留郵件最大數量")]
    public UILabel[] MailMaxAmountText;
    [Tooltip("目前數量/最大數量")]
    public UILabel MailAmountDivideMax;
    [Tooltip("一鍵領取/刪除")]
    public GameObject[] ActionButten;

    [Tooltip("領取清單")]
    public InventoryWindow ItemsWindows;
    #endregion LongPress 1.信箱列表訊息

    public UIGrid Grid;

    /// <summary>
    /// Set while GetFrontView is still loading, so repeated OpenByResources calls do nothing until
    /// the callback clears it. OnDestroy also clears it.
    /// </summary>
    private static bool isOpening = false;
    /// <summary>
    /// The instance of <see cref="MailWindow"/>.
    /// </summary>
    public static MailWindow Inst { get; private set; }
    /// <summary>
    /// Found or added on this GameObject in Initialize and destroyed in OnBackClick, so each open
    /// gets a fresh component.
    /// </summary>
    MailManager mailManager;
    /// <summary>
    /// Read from the mail service in Initialize and compared with RemoteMailCount in
    /// CheckLocalMail.
    /// </summary>
    int localMailCount = 0;
    /// <summary>
    /// Replaced by the texture built in CreateAtlas. SetIcon checks its spriteTextureDictionary
    /// before any other source.
    /// </summary>
    private DynamicBatchingTexture MailDynamicTexture;
    /// <summary>
    /// The second lookup in SetIcon, before it falls back to an asset load. It is reset to empty on
    /// each Initialize.
    /// </summary>
    Dictionary<string, Texture2D> PiecemealTexture;
    /// <summary>
    /// Makes ShowList build the atlas only once per open. It is set in the CreateAtlas callback and
    /// reset in OnBackClick.
    /// </summary>
    bool CreateDBTexture = false;

    public static void OpenByResources()
    {
        if (isOpening) return;

        // Registers the mail system as the open window before the instance exists, so this runs
        // even when the window still has to be loaded.
        ViewManager.SetupOpenWindow(SystemIdEnum.MAIL, null);

        if (Inst == null)
        {
            isOpening = true;
            // Loads the front view asynchronously and opens it in the callback. Inst is only
            // assigned later, in Initialize.
            GetFrontView<MailWindow>(window =>
            {
                isOpening = false;
                window.OpenByScene();
            });
        }
        else
        {
            Inst.OpenByScene();
        }
    }

    private void OpenByScene()
    {
        Open();
        // The content scroll panel gets this window's depth + 1 and the list scroll panel gets
        // depth + 2, so with a window depth of 10 they draw at 11 and 12, list above content.
        MailNormalWindow.GetComponent<MailInfo>().contentScrollView.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;
        MailListScrollView.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 2;
        // Both coroutines start in this frame. Initialize runs synchronously up to its first
        // yield, so mailManager exists and the list request is sent before OnStart opens the
        // loading overlay, which ShowList later closes.
        StartCoroutine(Initialize());
        StartCoroutine(OnStart());
    }

    private IEnumerator Initialize(object param = null)
    {
        // Assigned here rather than in OpenByScene, so on the load path Inst stays null until the
        // first open starts Initialize.
        Inst = this;

        MailDynamicTexture = new DynamicBatchingTexture();
        PiecemealTexture = new Dictionary<string, Texture2D>();

        mailManager = GetComponent<MailManager>();

        if (mailManager == null) {
            mailManager = gameObject.AddComponent<MailManager>();
        }

        // The list is renewed before the local count is read and compared in CheckLocalMail.
        mailManager.RenewMailList();
        localMailCount = TeldatiaModuleManager.dataModule.mailService.GetLacalMailCount();

        CheckLocalMail();
       

        yield return null;
    }

    private IEnumerator OnStart(object param = null)
    {

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        if (MailListItem != null)
        {
            MailListItem.SetActive(false);
        }


        yield return null;
    }

    private void CheckLocalMail()
    {
        // Only an exact match sends the new-list request. A remote count of 12 against a local
        // count of 12 asks for new mail, while 13 or 11 both send the old-list request.
        if (TeldatiaModuleManager.dataModule.mailService.RemoteMailCount == localMailCount)
        {
            TeldatiaDebug.Log("與本地相同");
            mailManager.SendAskNewMailListPacket();
        }
        else
        {
            TeldatiaDebug.Log("與本地不同");      
            mailManager.SendAskOldMailListPacket();
        }
    }

    public IEnumerator ShowList()
    {
        // On the first refresh after opening, this waits for the whole atlas coroutine, so every
        // row can find its icon in MailDynamicTexture.
        if(!CreateDBTexture) yield return StartCoroutine(CreateAtlas());

        if (MailManager.IsMailEmpty())
        {
            MailNormalWindow.SetActive(false);
            MailListScrollView.gameObject.SetActive(false);
            // In the empty case, content and list are hidden but existing grid rows are not
            // destroyed. The label shows 0 over the same limit of 50 that ExitMailView uses.
            SetupText(MailAmountDivideMax, string.Format("{0}/{1}", 0, 50));
        }
        else
        {
            MailListScrollView.gameObject.SetActive(true);

            int nowCount = Grid.gameObject.transform.childCount;
            if (nowCount > mailManager.MailList.Count)
            {
                // Rows are removed from the last child backward. With 7 rows and 4 mails, i runs
                // 7, 6, 5 and destroys children 6, 5 and 4.
                for (int i = nowCount; i > mailManager.MailList.Count; i--)
                {
                    Transform surplusRow = Grid.gameObject.transform.GetChild(i-1);
                    NGUITools.Destroy(surplusRow.gameObject);
                }

                Grid.Reposition();
            }
            else if (mailManager.MailList.Count > nowCount)
            {
                // Adds one clone of MailListItem per missing row. With 4 rows and 9 mails this
                // adds 5 rows. Each is activated because OnStart deactivates the template.
                for (int i = 0; i < (mailManager.MailList.Count - nowCount); i++)
                {
                    GameObject addedRow =
                        NGUITools.AddChild(Grid.gameObject, MailListItem);
                    addedRow.SetActive(true);

                }

                Grid.Reposition();
            }

            // This is only a log. Binding still loops over MailList.Count and indexes grid
            // children by position.
            if (mailManager.MailList.Count != Grid.gameObject.transform.childCount)
            {
                Debug.LogError("UpdateTypeItem Count Error....");
            }

            // Row i shows MailList[i], so the display order follows the grid's child order.
            for (int i = 0; i < mailManager.MailList.Count; i++)
            {
                Grid.gameObject.transform.GetChild(i).GetComponent<MailScrollItem>().ShowMail(mailManager.MailList[i]);
            }

            SetupText(MailAmountDivideMax, string.Format("{0}/{1}", mailManager.MailList.Count, 50));
        }

        // Buttons and overlay are updated on both the empty and non-empty paths.
        SetDelButtenType();
        LoadingAnimation.Close();
    }

    /// <summary>
    /// Skips assignment when the label reference is not set.
    /// </summary>
    private void SetupText(UILabel iLabel, string iText)
    {
        if (iLabel != null)
        {
            iLabel.text = iText;
        }
    }

    public void MailClick(GameObject ItemList)
    {
        // Stores a value in the target's UISaveData component and adds that component first if it
        // is missing.
        var setSaveData = new System.Action<GameObject, object>((target, saveData) =>
        {
            var saveDataComp = target.GetComponent<UISaveData>();
            if (saveDataComp == null)
            {
                saveDataComp = target.AddComponent<UISaveData>();
            }

            saveDataComp.SetData(saveData);
        });

        MailScrollItem mailItem = ItemList.GetComponent<MailScrollItem>();
        // The clicked row's mail becomes SelectMail, which OnReceiveClick, ReceiveAttachment and
        // OnRemoveClick act on later.
        this.mailManager.SelectMail = mailItem.SelectMail;
        MailNormalWindow.SetActive(true);
        setSaveData(MailNormalWindow.gameObject, mailItem.SelectMail);

        // An unread mail's state changes locally before the read packet is sent: it becomes
        // haveReceived if it has attachments, and alreadyReceived if it has none.
        if (mailItem.SelectMail.state == (int)MailState.haveNotReceived)
        {
            // This method has no matching close. ShowList is the routine in this class that closes
            // the overlay.
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            if (mailItem.SelectMail.attachments.Count > 0)
            {
                mailItem.SelectMail.state = (int)MailState.haveReceived;
            }
            else
            {
                mailItem.SelectMail.state = (int)MailState.alreadyReceived;
            }

            mailManager.SendReadMailPacket(mailItem.SelectMail.id);
            mailItem.UpdateShow();
        }

        // After the state change, every row redraws, not only the clicked one.
        foreach (Transform tr in Grid.GetChildList())
        {
            tr.gameObject.GetComponent<MailScrollItem>().UpdateShow();
        }
    }

    public void OnReadMailPacketShowList()
    {
        StartCoroutine(ShowList());
    }

    public void ExcessMailWindow()
    {
        // Has a single confirm action, which reruns ShowList when the message is acknowledged.
        NewMessageWindow.Basic(
            TeldatiaModuleManager.dataModule.GetGameText("MAIL_IS_FULL"),
            TeldatiaModuleManager.dataModule.GetGameText("MAIL_FULL_AND_DELETE"),
            false,
            () =>
            {
                StartCoroutine(ShowList());
            }
        );
    }

    /// <summary>
    /// 郵件數量超標視窗
    /// </summary>
    public void ExitMailView()
    {
        // With 51 or more mails, the exit prompt offers sorting (CloseExcessMailWindow refreshes
        // and stays) or leaving (ExitWindowLeave). Exactly 50 or fewer goes straight to the
        // homepage.
        if (mailManager.MailList.Count > 50)
        {
            NewMessageWindow.Subtitle(
                TeldatiaModuleManager.dataModule.GetGameText("MAIL_IS_FULL"),
                TeldatiaModuleManager.dataModule.GetGameText("MAIL_FULL_AND_SORT"),
                TeldatiaModuleManager.dataModule.GetGameText("MAIL_FULL_AND_AUTO_DELETE"),
                confirmAction: CloseExcessMailWindow,
                cancelAction: ExitWindowLeave,
                confirmButtonName: TeldatiaModuleManager.dataModule.GetGameText("SORT_MAIL"),
                cancelButtonName: TeldatiaModuleManager.dataModule.GetGameText("EXIT_MAIL")
            );
        }
        else
        {
            OnHomeClick();
        }
    }

    /// <summary>
    /// 郵件數量超標 直接退出
    /// </summary>
    public void ExitWindowLeave()
    {
        // This only asks MailManager to auto-delete. No view change happens in this method.
        mailManager.AutoDeleteMail(1);
    }

    /// <summary>
    /// 郵件數量超標 先整理郵件
    /// </summary>
    public void CloseExcessMailWindow()
    {
        StartCoroutine(ShowList());
    }

    public void OnHomeClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();

    }

    public void OnBackClick()
    {
        // Resets the flag so the next open rebuilds the atlas.
        CreateDBTexture = false;
        MailListScrollView.ResetPosition();
        // Destroyed immediately rather than at frame end. Initialize adds a new one when the
        // window opens again.
        DestroyImmediate(mailManager);
        FloatingMessage.FastClose();
        // Pops the entry that OpenByResources registered with SetupOpenWindow.
        ViewManager.RemoveOpenWindow();

        if (ViewManager.Inst.CurrentView is HomepageView)
        {
            (ViewManager.Inst.CurrentView as HomepageView).ResetHomePageHint();
        }

        OnClose();
    }

    #region 附件處理

    /// <summary>
    /// One-button action. If every mail has from 1 and state alreadyReceived, those mails are sent
    /// for deletion; otherwise attachments are collected. With 5 mails of which 3 match, 3 != 5, so
    /// CheckAllMailAttachments runs.
    /// </summary>
    public void OnGetAllSystemttTachment()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        if (MailManager.IsMailEmpty() == false)
        {
            List<Mail> mailList =
                mailManager.MailList.Where(x => x.from == 1)
                    .Where(x => x.state == (int)MailState.alreadyReceived)
                    .ToList();
            // Uses the same condition as SetDelButtenType, so the action matches whichever button
            // is showing.
            if (mailList.Count() != mailManager.MailList.Count)
            {
                CheckAllMailAttachments();
            }
            else
            {
                mailManager.SendDelMailPacket(mailList, 0);
            }

            // Content is cleared right after the request is sent, on both branches, without
            // waiting for a response.
            MailInfoController.ClearData();
        }
        else
        {
            // With an empty mailbox, only a message is shown and the overlay is closed here,
            // because no packet will be sent.
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MAIL_ATTACHMENT_RECEIVED"));
            TeldatiaDebug.Log("你的信箱是空的");
            LoadingAnimation.Close();
        }
    }

    /// <summary>
    /// 檢查全部的附件
    /// </summary>
    private void CheckAllMailAttachments()
    {
        // Pools the attachments of every mail that has at least one attachment and is not
        // alreadyReceived. Mails with state haveReceived or haveNotReceived are both included.
        List<Mail> mailList =
            mailManager.MailList.Where(x => x.attachments.Count() > 0).Where(x => x.state != (int)MailState.alreadyReceived).ToList();
        List<MailAttachment> items = new List<MailAttachment>();
        foreach (Mail m in mailList)
        {
            items.AddRange(m.attachments);
        }

        // The bag check runs only after any equipment check. If any item would not fit, the names
        // are listed first; otherwise the get-all request goes out directly.
        System.Action doFull = () =>
        {
            IList<Pack> fullList = TeldatiaModuleManager.dataModule.bagService.IsAddItemsFull(items);
            if (fullList.Count > 0)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask); //因為會顯示bag window 導致要等... 所以要開啟這個元件
                // The overlay is reopened and the coroutine runs on ViewManager.Inst, not on this
                // window.
                ViewManager.Inst.StartCoroutine(waitAndOpenWindowAgainAll(fullList));
            }
            else
            {
                mailManager.SendAskGetAllMailAttachment();
            }
        };

        var service = TeldatiaModuleManager.dataModule;
        int haveEquipmentCount = service.bagService.haveEquipmentCount(items);
        // When the pooled items include equipment, MailEquipFullChecker is given doFull and
        // decides whether it runs. Without equipment, doFull runs at once.
        if (haveEquipmentCount > 0)
        {
            service.equipService.MailEquipFullChecker(haveEquipmentCount, doFull);
        }
        else
        {
            doFull();
        }
    }

    private IEnumerator waitAndOpenWindowAgainAll(IList<Pack> fullList)
    {
        // The wait of 0.3 seconds comes before the overlay closes and the prompt appears.
        yield return new WaitForSeconds(0.3f);

        LoadingAnimation.Close(); //如果有開啟MailWindow 要開啟這個元件

        string[] fullNames = fullList.Select(x => x.detail.name).ToArray();
        string message;
        // Shows at most three names. ["A","B"] becomes "A,B", while three or more become
        // "A,B,C..." because the count is not below 3.
        if (fullNames.Count() < 3)
        {
            message = string.Join(",", fullNames);
        }
        else
        {
            message = string.Join(",", fullNames, 0, 3) + "...";
        }

        // Confirm still sends the get-all request despite the full items. Cancel passes null and
        // does nothing.
        NewMessageWindow.Subtitle(
            TeldatiaModuleManager.dataModule.GetGameText("MAIL_IS_FULL"),
            message,
            TeldatiaModuleManager.dataModule.GetGameText("RECEIVE_CAN_LOST"),
            false,
                () => mailManager.SendAskGetAllMailAttachment(),
            null,
            TeldatiaModuleManager.dataModule.GetGameText("DIRECT_COLLECTION"),
            TeldatiaModuleManager.dataModule.GetGameText("RECEIVE_LATER")
        );

        yield return null;
    }

    /// <summary>
    /// Same check as CheckAllMailAttachments but for SelectMail's attachments only, ending in
    /// ReceiveAttachment.
    /// </summary>
    public void OnReceiveClick()
    {
        System.Collections.Generic.List<Packet.MailAttachment> items = mailManager.SelectMail.attachments;

        var doFull = new System.Action(() =>
        {
            IList<Pack> fullList = TeldatiaModuleManager.dataModule.bagService.IsAddItemsFull(items);
            if (fullList.Count > 0)
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask); //因為會顯示bag window 導致要等... 所以要開啟這個元件
                ViewManager.Inst.StartCoroutine(waitAndOpenWindowAgain(fullList));
            }

            else
            {
                ReceiveAttachment();
            }
        });

        var service = TeldatiaModuleManager.dataModule;
        int haveEquipmentCount = service.bagService.haveEquipmentCount(items);
        if (haveEquipmentCount > 0)
        {
            service.equipService.MailEquipFullChecker(haveEquipmentCount, doFull);
        } else
        {
            doFull();
        }
    }

    /// <summary>
    /// Same prompt as waitAndOpenWindowAgainAll, but confirm calls ReceiveAttachment for the
    /// selected mail.
    /// </summary>
    private IEnumerator waitAndOpenWindowAgain(IList<Pack> fullList)
    {
        yield return new WaitForSeconds(0.3f);

        LoadingAnimation.Close(); //如果有開啟MailWindow 要開啟這個元件

        string[] fullNames = fullList.Select(x => x.detail.name).ToArray();
        string message;
        if (fullNames.Count() < 3)
        {
            message = string.Join(",", fullNames);
        }
        else
        {
            message = string.Join(",", fullNames, 0, 3) + "...";
        }

        NewMessageWindow.Subtitle(
            TeldatiaModuleManager.dataModule.GetGameText("MAIL_IS_FULL"),
            message,
            TeldatiaModuleManager.dataModule.GetGameText("RECEIVE_CAN_LOST"),
            false,
            ReceiveAttachment,
            null,
            TeldatiaModuleManager.dataModule.GetGameText("DIRECT_COLLECTION"),
            TeldatiaModuleManager.dataModule.GetGameText("RECEIVE_LATER")
        );

        yield return null;
    }

    private void ReceiveAttachment()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // The response is routed to OnReceiveAttachmentRes, which closes the overlay opened here.
        mailManager.SendReceiveAttachmentPacket(mailManager.SelectMail, OnReceiveAttachmentRes);
    }

    private void OnReceiveAttachmentRes(ReceiveMailAttachmentPacketRes resPacket)
    {
        // Any nonzero errorCode shows an error dialog and leaves content and list as they were.
        if (resPacket.errorCode == 0)
        {
            if (MailNormalWindow != null)
            {
                //取得save data
                UIGetSaveData dataController = MailNormalWindow.GetComponent<UIGetSaveData>();
                // Mails from 1 keep their content view and refresh it. Other mails show the
                // delete-finished message and clear the content.
                if (mailManager.SelectMail.from == 1)
                {
                    dataController.UpdateData();
                }
                else
                {
                    FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MAIL_DELETE_FINISHED"));
                    dataController.ClearData();
                }

                StartCoroutine(ShowList());
            }
        }
        else
        {
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
                resPacket.errorCode, false);
        }

        LoadingAnimation.Close();
    }

    public void OnRemoveClick()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        List<Mail> mailList = new List<Mail> { mailManager.SelectMail };
        // Deletes only SelectMail. The result is handled in OnRemoveRes.
        mailManager.SendDelMailPacket(mailList, 3);
    }

    public void OnRemoveRes(DeleteMailPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // The list refresh starts before the content is cleared and the message shown.
            StartCoroutine(ShowList());
            UIGetSaveData dataController = MailNormalWindow.GetComponent<UIGetSaveData>();
            dataController.ClearData();
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MAIL_DELETE_FINISHED"));
        }
        else
        {
            NewMessageWindow.ErrorCode(
                TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), 
                resPacket.errorCode, false);
            TeldatiaDebug.LogWarning("Delete mail error " + resPacket.errorCode);
        }

        LoadingAnimation.Close();
    }

    #endregion 附件處理

    /// <summary>
    /// 判斷郵件有無附件
    /// </summary>
    private void SetDelButtenType()
    {
        // ActionButten[0] shows unless every mail is from 1 and alreadyReceived, in which case
        // ActionButten[1] shows. An empty mailbox also shows [0]. The array needs at least two
        // entries.
        if (MailManager.IsMailEmpty() == false)
        {
            if (mailManager.MailList.Where(x => x.from == 1).Where(x => x.state == (int)MailState.alreadyReceived).Count() !=
                mailManager.MailList.Count)
            {
                ActionButten[0].SetActive(true);
                ActionButten[1].SetActive(false);
            }
            else
            {
                ActionButten[0].SetActive(false);
                ActionButten[1].SetActive(true);
            }
        }
        else
        {
            ActionButten[0].SetActive(true); //生出一鍵領取
            ActionButten[1].SetActive(false); //關閉刪除 
        }
    }

    public void OpenItemsWindow(Acquisition items)
    {
        // ShowList() is passed as an enumerator that has not been started, and ItemsWindows is
        // given it to run.
        ItemsWindows.OpenByScene(items, ShowList());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Resetting both statics lets the next OpenByResources load a new window.
        isOpening = false;
        Inst = null;
    }

    /// <summary>
    /// Collects sprite names for the batched texture. For each mail with attachments it adds the
    /// first attachment's sprite plus every sprite that appears more than once in that mail.
    /// Sprites A, B, B, C add A then B. ImgIcon_000 is always added.
    /// </summary>
    private IEnumerator CreateAtlas()
    {
        List<string> mailItemNames = new List<string>();
        
        // Mails without attachments contribute nothing. Their icons are resolved through SetIcon's
        // other branches.
        var mailList = mailManager.MailList.Where(x => x.attachments.Count > 0).ToList();
        foreach (var mail in mailList)
        {
            ItemData firstItem = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(mail.attachments[0].itemId);
            if (firstItem != null)
                mailItemNames.Add(firstItem.spriteName);
            List<string> spriteNames = new List<string>();
            foreach (var attachment in mail.attachments)
            {
                ItemData item = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(attachment.itemId);
                if (item != null)
                    spriteNames.Add(item.spriteName);
            }

            mailItemNames.AddRange(
                    spriteNames.GroupBy(x => x)
                .Where(y => y.Count() > 1)
                .Select(z => z.Key).ToList()
                );
        }
        mailItemNames.Add("ImgIcon_000");

        // The callback replaces MailDynamicTexture and sets the flag, so later ShowList calls in
        // this open skip this step.
        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(mailItemNames.ToArray(), tex =>
        {
            MailDynamicTexture = tex;
            CreateDBTexture = true;
        }));
    }

    /// <summary>
    /// Looks up in three tiers: an atlas sprite through the batching helper, then a whole cached
    /// texture, otherwise an asynchronous asset load that is applied when it finishes.
    /// </summary>
    public void SetIcon(string textureName, UITexture textueObj)
    {
        if (MailDynamicTexture.spriteTextureDictionary.ContainsKey(textureName))
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(MailDynamicTexture, textureName, textueObj);
        else if (PiecemealTexture.ContainsKey(textureName))
        {
            textueObj.mainTexture = PiecemealTexture[textureName];
            // The whole texture is shown, since it is used on its own and is not a region of the
            // atlas.
            textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
        }
        else
        {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName, (tex) =>
            {
                textueObj.mainTexture = tex;
                textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        }
    }
}

#region  文字跑馬燈
/// <summary>
/// Sets the label, plays the DeleteAnimation state on the label's Animator, and schedules
/// DestorySelf one second later.
/// </summary>
public class TextEffect : MonoBehaviour
{
    public UILabel textLabel;

    void Start()
    {
    }

    void Update()
    {

    }

    public void Show(string showString)
    {
        if (textLabel != null)
        {
            textLabel.text = showString;
        }

        textLabel.GetComponent<Animator>().Play("DeleteAnimation");
        // Invoke finds the method by its string name, so renaming DestorySelf without updating
        // this string makes the call find nothing.
        Invoke("DestorySelf", 1f);
    }

    void DestorySelf()
    {
    }
}
#endregion
