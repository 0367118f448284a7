using UnityEngine;

/// <summary>
/// The game's tracking events (login, level ups, purchases, UI clicks) for the install-tracking SDK
/// (Partytrack, started by SocialModule.PartytrackStart). The object comes from a prefab that the logo
/// scene instantiates once and keeps across scenes.
/// </summary>
public class TrackingSdkManager : MonoBehaviour
{
    public static TrackingSdkManager Inst { get; private set; }

    void Awake()
    {
        Inst = this;
    }

    void OnDestroy()
    {
        if (Inst == this)
        {
            Inst = null;
        }
    }

    public void TrackingLogin()
    {
        SendEvent("login");
    }

    public void TrackingSetupNickname()
    {
        SendEvent("setup_nickname");
    }

    public void TrackingBeforeSoftupdate()
    {
        SendEvent("before_softupdate");
    }

    public void TrackingSpecialLevelUp(int level)
    {
        SendEvent("level_up_" + level);
    }

    public void TrackingBuyLeveUpPackage(long packageId)
    {
        SendEvent("buy_level_up_package_" + packageId);
    }

    public void TrackingBuyTypePackage(long packageId)
    {
        SendEvent("buy_type_package_" + packageId);
    }

    /// <summary>Each message of the clicked button is one event.</summary>
    public void TrackingUiClick(string[] messages)
    {
        if (messages == null)
        {
            return;
        }
        foreach (string message in messages)
        {
            if (!string.IsNullOrEmpty(message))
            {
                SendEvent(message);
            }
        }
    }

    public void TrackingPurchaseSuccess(string productId)
    {
        SendEvent("purchase_success_" + productId);
    }

    /// <summary>The payment, in the currency the store gives for the product.</summary>
    public void TrackingPurchase(double costAmount, string receiptId, string productId)
    {
        IIapSdkModule iapSdkModule = TeldatiaModuleManager.iapSdkModule;
        string currency = iapSdkModule == null ? string.Empty : iapSdkModule.GetProductCurrency(productId);
        TeldatiaDebug.Log(string.Format("Tracking payment: {0} {1} {2} ({3})", productId, costAmount, currency, receiptId));
    }

    private void SendEvent(string eventName)
    {
        // The SDK's stand-in takes no events (Partytrack has only start), so they are logged.
        TeldatiaDebug.Log("Tracking event: " + eventName);
    }
}
