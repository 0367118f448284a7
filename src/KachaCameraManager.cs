/*
 * Routes requests to show partner, item or holy-treasure models, and to clear them, to one of four
 * serialized KachaModelShower instances. The target is chosen by testing kachaType against the
 * Constants.KachaPlayerPrefs predicates in a fixed order: activity, shop coin, friend, then equip.
 * The three Show methods cache two cameras before dispatching: the Camera on this GameObject and
 * the Camera on CameraBack.Inst. Because of this, ModelCamera and UICamera stay null until the
 * first Show call, and Clear never fills them. A kachaType that no predicate accepts throws
 * NotSupportedException in every method.
 */
using System;
using UnityEngine;


public class KachaCameraManager : MonoBehaviour {
    /// <summary>
    /// Filled lazily on the first Show call from the Camera component on this GameObject, and kept
    /// for later calls; only this class can set it.
    /// </summary>
    public Camera ModelCamera { get; private set; }
    public Camera UICamera { get; private set; }

    [SerializeField]
    private KachaModelShower activityKachaCamera;
    [SerializeField]
    private KachaModelShower eCoinKachaCamera;
    [SerializeField]
    private KachaModelShower equipKachaCamera;
    [SerializeField]
    private KachaModelShower friendKachaCamera;


    /// <summary>
    /// paracleteRef is optional here, unlike in ShowItemModel and ShowHolyTreasureModel, where
    /// callers must pass it.
    /// </summary>
    public void ShowPartnerModel(int kachaType, PartnerData partnerData, Transform partnerRef, Transform paracleteRef = null) {
        if (ModelCamera == null) {
            ModelCamera = GetComponent<Camera>();
        }
        if (UICamera == null) {
            UICamera = CameraBack.Inst.GetComponent<Camera>();
        }

        // If a kachaType satisfies more than one predicate, the first match in this chain wins, so
        // activity takes precedence over shop coin, friend and equip.
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaType)) {
            activityKachaCamera.ShowPartnerModel(partnerData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType)) {
            eCoinKachaCamera.ShowPartnerModel(partnerData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaType)) {
            friendKachaCamera.ShowPartnerModel(partnerData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaType)) {
            equipKachaCamera.ShowPartnerModel(partnerData, partnerRef, paracleteRef);
        } else {
            throw new NotSupportedException("未知的kachaType：" + kachaType);
        }
    }

    public void ShowItemModel(int kachaType, ItemData itemData, Transform partnerRef, Transform paracleteRef) {
        if (ModelCamera == null) {
            ModelCamera = GetComponent<Camera>();
        }
        if (UICamera == null) {
            UICamera = CameraBack.Inst.GetComponent<Camera>();
        }

        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaType)) {
            activityKachaCamera.ShowItemModel(itemData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType)) {
            eCoinKachaCamera.ShowItemModel(itemData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaType)) {
            friendKachaCamera.ShowItemModel(itemData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaType)) {
            equipKachaCamera.ShowItemModel(itemData, partnerRef, paracleteRef);
        } else {
            throw new NotSupportedException("未知的kachaType：" + kachaType);
        }
    }

    public void ShowHolyTreasureModel(int kachaType, ItemData holyData, Transform partnerRef, Transform paracleteRef) {
        if (ModelCamera == null) {
            ModelCamera = GetComponent<Camera>();
        }
        if (UICamera == null) {
            UICamera = CameraBack.Inst.GetComponent<Camera>();
        }

        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaType)) {
            activityKachaCamera.ShowHolyTreasureModel(holyData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType)) {
            eCoinKachaCamera.ShowHolyTreasureModel(holyData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaType)) {
            friendKachaCamera.ShowHolyTreasureModel(holyData, partnerRef, paracleteRef);
        } else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaType)) {
            equipKachaCamera.ShowHolyTreasureModel(holyData, partnerRef, paracleteRef);
        } else {
            throw new NotSupportedException("未知的kachaType：" + kachaType);
        }
    }

    /// <summary>
    /// Clear skips the camera caching, but an unknown type still throws.
    /// </summary>
    public void Clear(int kachaType) {
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaType)) {
            activityKachaCamera.Clear();
        } else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType)) {
            eCoinKachaCamera.Clear();
        } else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaType)) {
            friendKachaCamera.Clear();
        } else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaType)) {
            equipKachaCamera.Clear();
        } else {
            throw new NotSupportedException("未知的kachaType：" + kachaType);
        }
    }
}
