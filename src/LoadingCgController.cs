using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The full-screen loading picture: shows a random tip of the loading type (TipsData, only those
/// whose date interval is open or that have none) with its picture and text.
/// </summary>
public class LoadingCgController : MonoBehaviour
{
    [Tooltip("角色圖")]
    [SerializeField] private UITexture partnerCgTexture;
    [Tooltip("提示圖")]
    [SerializeField] private UITexture tipCgTexture;
    [Tooltip("提示文字")]
    [SerializeField] private UILabel tipText;

    /// <summary>
    /// Called from LoadingAnimation.Awake: starts hidden.
    /// </summary>
    public void OnAwake()
    {
        gameObject.SetActive(false);
    }

    public void ShowLoading(LoadingAnimationType loadingAnimationType)
    {
        gameObject.SetActive(true);

        DataModule dataModule = TeldatiaModuleManager.dataModule;
        TipsData[] tips = (dataModule == null) ? null : dataModule.LoadSourceData<TipsData>();
        if (tips == null || tips.Length == 0)
        {
            GUIModule.SetupText(tipText, string.Empty);
            return;
        }

        List<TipsData> candidates = tips.Where(x => x.loadingType == (int)loadingAnimationType
            && (x.date == null || x.date.IsOpening())).ToList();
        if (candidates.Count == 0)
        {
            candidates = tips.ToList();
        }
        TipsData tip = candidates[Random.Range(0, candidates.Count)];

        GUIModule.SetupText(tipText, tip.tipsDesc);
        SetTexture(partnerCgTexture, tip.partnerCg);
        SetTexture(tipCgTexture, tip.tipCg);
    }

    private void SetTexture(UITexture texture, string textureName)
    {
        if (texture == null)
        {
            return;
        }
        bool has = !string.IsNullOrEmpty(textureName) && textureName != Constants.EmptyStringInSettings;
        texture.gameObject.SetActive(has);
        if (has)
        {
            GUIModule.SetTexture(texture, textureName);
        }
    }
}
