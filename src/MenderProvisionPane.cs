/*
 * Shows terms pages the player must agree to, and skips them when nothing has changed. Show
 * disables the agree button and starts IsFirstLaunch, which stores the callback and compares a
 * downloaded hash with the one saved under "provision_hash". A match closes the pane at once and
 * runs the callback. Otherwise the terms JSON is fetched and its "pages" token is shown one page
 * at a time; ticking the toggle and pressing Next saves the hash and runs the callback. Network or
 * parse failures open a retry message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MenderProvisionPane : MonoBehaviour
{
    public class Index
    {
        public string assetBundleName;
        public string hash;
        public string size;
    }

    [SerializeField]
    private UIToggle agreeToggle;
    [SerializeField]
    private UIButton agreeButton;
    [SerializeField]
    private UILabel textLabel;
    [SerializeField]
    private GameObject innerPane;
    [SerializeField]
    private UILabel pageNumberLabel;
    [SerializeField]
    private UIScrollBar termsScrollBar;

    /// <summary>
    /// Remote hash of the terms on screen; written to PlayerPrefs only when the pane closes with
    /// isSaveHash true.
    /// </summary>
    private string hash;
    private Action onAgreeCallback;

    private JToken pages;
    private int currentIndex = 0;

    // Use this for initialization
    void Start()
    {

    }

    public virtual void OnClick_NextButton()
    {
        if (agreeToggle.value)
        {
            ClosePane(true);
        }
    }

    public void OnClick_AgreeToggle()
    {
        agreeButton.isEnabled = agreeToggle.value;
        agreeButton.SetState(agreeToggle.value ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
    }


    public virtual void Show(Action nextAction)
    {
        gameObject.SetActive(true);
        agreeButton.isEnabled = false;
        agreeButton.SetState(UIButtonColor.State.Disabled, true);
        StartCoroutine(IsFirstLaunch(nextAction));
    }

    protected void ClosePane(bool isSaveHash)
    {
        gameObject.SetActive(false);
        textLabel.text = string.Empty;
        if (isSaveHash)
            PlayerPrefs.SetString("provision_hash", hash);
        if (onAgreeCallback != null)
        {
            onAgreeCallback.Invoke();
        }
        // Cleared after the call so a later close does not run the same callback again.
        onAgreeCallback = null;
    }

    public void OnClick_LeftButton()
    {
        // currentIndex is decremented in place, then wraps to the last page when it drops below
        // zero: with 3 pages, 0 becomes 2.
        currentIndex = (currentIndex -= 1) < 0 ? pages.Count() - 1 : currentIndex;
        UpdateTerms();
    }

    public void OnClick_RightButton()
    {
        // Wraps forward: with 3 pages, 2 becomes 3 % 3 = 0.
        currentIndex = (currentIndex += 1) % pages.Count();
        UpdateTerms();
    }

    protected IEnumerator IsFirstLaunch(Action nextAction)
    {
        onAgreeCallback = nextAction;
        string current_hash = PlayerPrefs.GetString("provision_hash", string.Empty);
        string url = Config.TermsMD5_URL;
        string remote_hash = string.Empty;

        using (WWW www = new WWW(url))
        {
            yield return www;
            LogoLoadingWindow.Close();
            if (www.error != null)
            {
                OnGetProvisionError();
                yield break;
            }
            remote_hash = www.text;
        }

        if (remote_hash.Equals(current_hash))
        {
            //套件條款沒有異動則跳過畫面
            ClosePane(false);
        }
        else
        {
            using (WWW www = new WWW(Config.TermsURL))
            {
                yield return www;
                JObject wwwdict = null;
                if (www.error == null)
                {
                    // A body that fails to parse is treated like a download error and takes the
                    // same retry path.
                    try { wwwdict = JsonConvert.DeserializeObject<JObject>(www.text); }
                    catch (Exception) { wwwdict = null; }
                }
                if (wwwdict == null)
                {
                    OnGetProvisionError();
                    yield break;
                }
                pages = wwwdict["pages"];
                hash = remote_hash;
                innerPane.SetActive(true);
                UpdateTerms();
            }
        }
    }

    protected virtual void OnGetProvisionError()
    {
        LogoMessageWindow_Basic.Open(
            TeldatiaLocalization.Get("NETWORK_DISCONNECTION_TITLE"),
            TeldatiaLocalization.Get("NETWORK_DISCONNECTION"),
            false,
            () => {
                // Retry restarts the whole check with the callback stored by the failed attempt.
                StartCoroutine(IsFirstLaunch(onAgreeCallback));
            },
            TeldatiaLocalization.Get("MESSAGE_MIDDLE_TEXT"));
    }

    private void UpdateTerms()
    {
        termsScrollBar.value = 0f;
        textLabel.text = pages[currentIndex].ToString();
        // The page number is shown 1-based, for example "1/3" for index 0.
        pageNumberLabel.text = string.Format("{0}/{1}", currentIndex + 1, pages.Count());
    }
}
