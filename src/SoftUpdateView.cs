using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// View of the soft update scene: runs the scene's patch downloader, shows its progress (download
/// then unzip) while the card mini-game plays, and when the files are in place goes on: to the
/// function the game left in onCompleted (GUIModule.GotoSoftUpdateScene), or else to the game
/// scene. An error shows a message whose button retries.
/// </summary>
public class SoftUpdateView : MonoBehaviour
{
    /// <summary>
    /// Set by GUIModule.GotoSoftUpdateScene; run once when the update is done.
    /// </summary>
    public static Action onCompleted;

    [Tooltip("進度條")]
    [SerializeField] private UISlider progressBar;
    [Tooltip("進度文字")]
    [SerializeField] private UILabel progressText;
    [Tooltip("狀態文字")]
    [SerializeField] private UILabel stateText;

    private IPatchDownloader downloader;
    private bool isFinished;

    IEnumerator Start()
    {
        downloader = GetComponent<IPatchDownloader>();
        if (downloader == null)
        {
            downloader = FindObjectOfType<IPatchDownloader>();
        }

        if (SoftUpdateGame.inst != null)
        {
            SoftUpdateGame.inst.Initialize();
        }

        yield return StartCoroutine(DownloadRoutine());
    }

    private IEnumerator DownloadRoutine()
    {
        isFinished = false;
        if (downloader == null)
        {
            TeldatiaDebug.LogWarning("SoftUpdateView：no patch downloader in the scene, nothing to update.");
            OnDownloadCompleted(true);
            yield break;
        }

        downloader.Initialize(OnDownloadCompleted, OnDownloadError);
        yield return StartCoroutine(downloader.DownloadRoutine());
    }

    void Update()
    {
        if (downloader == null || isFinished)
        {
            return;
        }

        float progress = 0f;
        switch (downloader.state)
        {
            case IPatchDownloader.State.Downloading:
                progress = (downloader.totalBytes > 0) ? (float)downloader.currentBytes / downloader.totalBytes : 0f;
                GUIModule.SetupText(stateText, TeldatiaLocalization.Get("SOFT_UPDATE_DOWNLOADING"));
                break;
            case IPatchDownloader.State.Unzipping:
                progress = downloader.ExtractZipProgress;
                GUIModule.SetupText(stateText, TeldatiaLocalization.Get("SOFT_UPDATE_UNZIPPING"));
                break;
            case IPatchDownloader.State.Completed:
                progress = 1f;
                break;
        }
        ShowProgress(progress);
    }

    private void ShowProgress(float progress)
    {
        progress = Mathf.Clamp01(progress);
        if (progressBar != null)
        {
            progressBar.value = progress;
        }
        GUIModule.SetupText(progressText, Mathf.FloorToInt(progress * 100f) + "%");
    }

    private void OnDownloadCompleted(bool hasUpdated)
    {
        isFinished = true;
        ShowProgress(1f);
        GUIModule.SetupText(stateText, TeldatiaLocalization.Get("SOFT_UPDATE_COMPLETED"));

        // The player finishes the mini-game's round before going on, when it is shown.
        if (SoftUpdateGame.inst != null && SoftUpdateGame.inst.gameObject.activeInHierarchy)
        {
            SoftUpdateGame.inst.SoftUpdateComplete(GoNext);
        }
        else
        {
            GoNext();
        }
    }

    private void OnDownloadError(string error)
    {
        isFinished = true;
        LogoMessageWindow_Basic.Open(TeldatiaLocalization.Get("SOFT_UPDATE_ERROR_TITLE"), error, false, () =>
        {
            StartCoroutine(DownloadRoutine());
        });
    }

    private void GoNext()
    {
        Action func = onCompleted;
        onCompleted = null;
        if (func != null)
        {
            func();
        }
        else
        {
            TeldatiaSceneManager.LoadScene(Constants.SceneName.GameMainScene);
        }
    }
}
