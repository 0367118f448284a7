/*
 * Drives one package button: it shows a countdown to its package's end time and opens the matching
 * view when clicked. setPackageSystemBtnStaticInfo picks the package type. Awake caches the data
 * and time modules that Update and the click handler read. Each frame, Update asks the package
 * service for the end time and rewrites the label only when the seconds part of the remaining time
 * changes. When the time runs out, Update either shows a fixed text or calls the service's
 * ReMoveChangePackageBtnListEvent, depending on the type.
 */
using System;
using UnityEngine;

public class PackageSystemBtnInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel PackageSystemBtnTimeText = null;
    [SerializeField]
    private GameObject HintObject = null;

    /// <summary>
    /// Stays at this type until setPackageSystemBtnStaticInfo sets the real one.
    /// </summary>
    private PackageSystemEnum.ePackageSystemType m_PackageSystemType = PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type;
    /// <summary>
    /// Starts at -1, which no TimeSpan.Seconds value (0 to 59) can equal, so the first counting
    /// frame always writes the label.
    /// </summary>
    private int changeTimeSeconds = -1;
    private DataModule dataModule;
    private ITimeModule timeModule;

    /// <summary>
    /// Throws NotSupportedException for WeeklyPackage_Type and GrowingUpPackage_Type. Update and
    /// OnBtnClickLogic handle those two types before they ever read EndTime.
    /// </summary>
    DateTime EndTime {
        get {
            switch (m_PackageSystemType) {
            case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:
                return dataModule.packageSystemService.getLevelUpdatePackageReciprocalTime();
            case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:
                return dataModule.packageSystemService.getSmallMoneyGodPackageReciprocalTime();
            case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:
                return dataModule.packageSystemService.getMaterialPackageReciprocalTime();
            case PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type:
                return dataModule.packageSystemService.GetConsumptionReturnReciprocalTime();
            default:
                throw new NotSupportedException();
            }
        }
    }

    public PackageSystemEnum.ePackageSystemType PackageSystemType {
        get { return m_PackageSystemType; }
    }

    /// <summary>
    /// Meant to be called each time the button is shown. Weekly and growing-up packages have no
    /// countdown, so their time label is hidden. The hint dot is refreshed for the new type.
    /// </summary>
    public void setPackageSystemBtnStaticInfo(PackageSystemEnum.ePackageSystemType i_PackageSystemType)
    {
        m_PackageSystemType = i_PackageSystemType;
        var isShowTime = (m_PackageSystemType != PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type
                       && m_PackageSystemType != PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type);
        PackageSystemBtnTimeText.gameObject.SetActive(isShowTime);
        RefreshHint();
    }

    /// <summary>
    /// Weekly, consumption-return and growing-up packages open their views with no time check. The
    /// check order matters, because EndTime would throw for weekly and growing-up types.
    /// </summary>
    public void OnBtnClickLogic()
    {
        if (m_PackageSystemType == PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type)
        {
            WeeklyPackageFrontView.OpenByResources();
        }
        else if(m_PackageSystemType == PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type)
        {
            ConsumptionReturnFrontView.OpenByResources();
        }
        else if (m_PackageSystemType == PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type)
        {
            GrowingUpFrontView.OpenByResources(false);
        }
        else if (DateTime.Compare(timeModule.Now, EndTime) < 0)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            PresentView.OpenByResources(m_PackageSystemType, null, ()=>{
                LoadingAnimation.Close();
            });
        }
        else
        {
            // Once the end time has passed, a message window shows the time-over text instead.
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("CANTNOTBUY_TIMEOVER", new object[0]), null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
        }
    }

    void Awake()
    {
        dataModule = TeldatiaModuleManager.dataModule;
        timeModule = TeldatiaModuleManager.timeModule;
    }

    /// <summary>
    /// Weekly and growing-up buttons show no countdown, so there is nothing to update.
    /// </summary>
    void Update()
    {
        if (m_PackageSystemType == PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type)
        {
            return;
        }

        if (m_PackageSystemType == PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type) {
            return;
        }

        if (m_PackageSystemType == PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type) {
           // The consumption-return type uses its own hour format. When time runs out it shows the
           // reward text every frame instead of removing the button.
           if (DateTime.Compare(timeModule.Now, EndTime) < 0) {
                TimeSpan time = EndTime.Subtract(timeModule.Now);
                if (changeTimeSeconds != time.Seconds) {
                    string str;
                    // Whole days switch to day text. For example, 1 day 2 hours gives TotalDays of
                    // about 1.08, which casts to 1, so the day text shows Days = 1. With 23:59:59
                    // left, TotalDays casts to 0, so the hours, minutes and seconds text shows.
                    if ((int)time.TotalDays > 0) {
                        str = dataModule.GetGameText("WEEKLY_PAKAGE_LAST_DAY", new object[] { time.Days });
                    } else {
                        str = dataModule.GetGameText("WEEKLY_PAKAGE_LAST_TIME", new object[] { time.Hours, time.Minutes, time.Seconds });
                    }
                    PackageSystemBtnTimeText.text = str;
                    changeTimeSeconds = time.Seconds;
                }
            } else {
                PackageSystemBtnTimeText.text = dataModule.GetGameText("Seven_Day_Click_Reward", new object[0]);
            }
            return;
        }

        // Same countdown as above, but using STORE_HOUR_FORMAT for the last day.
        if (DateTime.Compare(timeModule.Now, EndTime) < 0) {
            TimeSpan time = EndTime.Subtract(timeModule.Now);
            if (changeTimeSeconds != time.Seconds) {
                string str;
                if ((int)time.TotalDays > 0) {
                    str = dataModule.GetGameText("WEEKLY_PAKAGE_LAST_DAY", new object[] { time.Days });
                } else {
                    str = dataModule.GetGameText("STORE_HOUR_FORMAT", new object[] { time.Hours, time.Minutes, time.Seconds });
                }
                PackageSystemBtnTimeText.text = str;
                changeTimeSeconds = time.Seconds;
            }
        } else {
            // After expiry this call is made again on every frame for as long as this component
            // keeps updating.
            dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
        }
    }

    /// <summary>
    /// Only the weekly, consumption-return and growing-up types have a hint check. For any other
    /// type the hint object keeps its current state.
    /// </summary>
    public void RefreshHint()
    {
        switch (m_PackageSystemType) {
        case PackageSystemEnum.ePackageSystemType.WeeklyPackage_Type:
            HintObject.SetActive(TeldatiaModuleManager.dataModule.packageSystemService.CheckWeeklyPackageHint());
            break;
        case PackageSystemEnum.ePackageSystemType.ConsumptionReturn_Type:
            HintObject.SetActive(TeldatiaModuleManager.dataModule.packageSystemService.CheckConsumptionReturnHint());
            break;
        case PackageSystemEnum.ePackageSystemType.GrowingUpPackage_Type:
            HintObject.SetActive(TeldatiaModuleManager.dataModule.packageSystemService.CheckGrowUpPackageHint());
            break;
        default:
            break;
        }
    }
}
