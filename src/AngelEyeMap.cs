/*
 * Shows the hex grid map for the country chosen in the angel eye service, building it once and
 * refreshing its cells on later opens. OpenAngelEyeMap compares that country with the mission
 * service's last country. On a match it opens the view and either refreshes the built grid through
 * SetGrid or runs StartCreateAngelEyeMap, which fetches grid data, builds the cells and sets
 * isCreatedMap. On a mismatch it asks the player to confirm, changes country, then calls
 * OpenAngelEyeMap again. The service's IsOpeningAngelEye flag follows the view's shown state in
 * Awake, Open, Close and OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AngelEyeMap : MissionGridMapAbstract {
    /// <summary>
    /// Seconds that PlayVictory keeps the victory object active.
    /// </summary>
    private const float VICTORY_ANIM_LENGTH = 1.033f;

    public GameObject AngelEyeWord
    {
        get {
            return angelEyeWord;
        }
    }

    [SerializeField]
    private GameObject pitVictory = null;

    [SerializeField]
    private GameObject angelEyeWord = null;

    [SerializeField]
    private UIButton oneTouchReceiveButton;

    /// <summary>
    /// Set only after a full build; AngelEyeMapReorganizeData clears it so the next open rebuilds
    /// the grid and fetches fresh data.
    /// </summary>
    private bool isCreatedMap = false;

    /// <summary>
    /// Starts hidden with the service flag false, so the map only appears through Open.
    /// </summary>
    void Awake() {
        gameObject.SetActive(false);
        angelEyeWord.SetActive(false);
        TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye = false;
    }

    public void OpenAngelEyeMap() {
        pitVictory.SetActive(false);
        angelEyeWord.SetActive(false);

        long startedCountryId = TeldatiaModuleManager.dataModule.angelEyeService.GetSelectCountry();
        CountryData nowCountryData = TeldatiaModuleManager.dataModule.missionService.LastCountryData;
        // Runs on both branches, before the country comparison.
        MissionCountryView.SetupBackToAngelEye();
        if (nowCountryData.id.Equals(startedCountryId)) {
            Open();

            // The cells already exist, so only their contents are refreshed.
            if (isCreatedMap) {
                SetGrid(nowCountryData);

                StartCoroutine(MissionCountryView.Inst.SetMainMissionListGroup(false));
            } else {
                StartCoroutine(StartCreateAngelEyeMap(nowCountryData));

                StartCoroutine(MissionCountryView.Inst.SetMainMissionListGroup(false));
            }
        } else {
            // The country change runs only after the player confirms;
            // StartChangeToCleansingCountry then calls OpenAngelEyeMap again, which repeats the
            // comparison.
            CountryData selectCountryData = TeldatiaModuleManager.dataModule.missionService.GetCountryData(startedCountryId);
            System.Action confirmCallback = () => {
                ChangeToCleansingCountry(selectCountryData);
            };

            NewMessageWindow.Basic(string.Empty, TeldatiaModuleManager.dataModule.GetGameText("ANGEL_EYE_TO_CLEANSING_COUNTRY_MESSAGE", selectCountryData.name), true, confirmCallback);
        }
    }

    /// <summary>
    /// The loading animation stays up for the whole build. The grid data must arrive before cells
    /// are chosen and set up, and the one-touch button is updated only after isCreatedMap is set.
    /// </summary>
    IEnumerator StartCreateAngelEyeMap(CountryData countryData) {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        yield return StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.GetGridData());

        Vector2 mapSize = ExtCountryData.GetMapSize(countryData);
        Dictionary<int, MissionGridDetail> map = ExtCountryData.GetMapData(countryData);
        List<int> createIndex = new List<int>();
        // Collects the map keys that get a cell; keys skipped by the two rules below leave holes,
        // so MapGrids entries can be null.
        foreach (KeyValuePair<int, MissionGridDetail> pair in map) {
            if (pair.Value.GridType <= -10) { // -10以下不建蜂巢格
                continue;
            } else {
                if (pair.Value.NodeID > 0) {
                    NodeData nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData(pair.Value.NodeID);
                    // Only cells whose NodeID is above zero look up a node; the other cells are
                    // always built.
                    if (ExtNodeData.IsNodeType_Large(nodeData)) { // 大插旗跳過
                        continue;
                    }
                }
                createIndex.Add(pair.Key);
            }
        }
        TeldatiaDebug.Log("AngelEyeMap.StartCreateAngelEyeMap()：總共建立了「" + createIndex.Count + "」個蜂巢格！");

        yield return StartCoroutine(CreateGridMap((int)mapSize.x, (int)mapSize.y, createIndex, null));

        yield return StartCoroutine(SetupGrid(countryData));

        isCreatedMap = true;

        UpdateOneTouchReceiveButton();

        LoadingAnimation.Close();
    }

    /// <summary>
    /// The start parameter must be a CountryData, or the cast throws.
    /// </summary>
    protected override IEnumerator OnStart(object param) {
        SetGrid((CountryData)param);

        yield return null;
    }

    void ChangeToCleansingCountry(CountryData selectCountryData) {
        gameObject.SetActive(true);
        StartCoroutine(StartChangeToCleansingCountry(selectCountryData));
    }

    IEnumerator StartChangeToCleansingCountry(CountryData selectCountryData) {
        yield return StartCoroutine(MissionCountryView.Inst.ChangeCountry(selectCountryData));

        OpenAngelEyeMap();
    }

    /// <summary>
    /// Gives each built cell its node id and tracks completion. isAllComplete stays true only if
    /// every cell that is both in the map and built reports IsEvilGrid. For example, if cells 0, 1
    /// and 2 exist and cell 1 is not evil, the word stays hidden.
    /// </summary>
    void SetGrid(CountryData countryData) {
        bool isAllComplete = true;
        Dictionary<int, MissionGridDetail> map = ExtCountryData.GetMapData(countryData);
        for (int i = 0; i < MapGrids.Count; i++) {
            if (!map.ContainsKey(i)) {
                continue;
            }
            if (MapGrids[i] == null) {
                continue;
            }
            AngelEyeGridItem angelEyeGridItem = (AngelEyeGridItem)MapGrids[i];
            angelEyeGridItem.SetGridItem(map[i].NodeID);

            if (!angelEyeGridItem.IsEvilGrid()) {
                isAllComplete = false;
            }
        }

        // Returning from a boss battle resets the mission type to None, so this check runs once
        // per battle. Victory plays only at boss HP of 0 or less, and on this branch the
        // completion word is not shown even if every cell is complete.
        if (TeldatiaModuleManager.dataModule.missionService.BattleMissionType == MissionType.AngelEyeBossBattle) {
            TeldatiaModuleManager.dataModule.missionService.BattleMissionType = MissionType.None;

            if (TeldatiaModuleManager.dataModule.angelEyeService.GetBossHP() <= 0) {
                StartCoroutine(PlayVictory());
            }
        } else if (isAllComplete) {
            angelEyeWord.SetActive(true);
        }
    }

    IEnumerator PlayVictory() {
        pitVictory.SetActive(true);
        yield return new WaitForSeconds(VICTORY_ANIM_LENGTH);
        pitVictory.SetActive(false);
    }

    void Open() {
        // The flag is set before the country view is told to switch, so the view sees the new
        // value.
        gameObject.SetActive(true);
        TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye = true;
        MissionCountryView.Inst.OnSwitchAngelEye();
    }

    public void Close() {
        gameObject.SetActive(false);
        TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye = false;
        MissionCountryView.Inst.OnSwitchAngelEye();
    }

    void OnDestroy() {
        TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye = false;
    }

    public void AngelEyeMapReorganizeData() {
        isCreatedMap = false;
    }

    public void UpdateOneTouchReceiveButton () {
        // Shown only when the service lists at least one grid that can be finished.
        oneTouchReceiveButton.gameObject.SetActive(TeldatiaModuleManager.dataModule.angelEyeService.GetCanFinishAngelEyeGrids().Count > 0);
    }

    public void SetOneTouchReceiveButton(bool isShow) {
        oneTouchReceiveButton.gameObject.SetActive(isShow);
    }

    public void OnClick_OneTouchReceive() {
        AngelEyeConfirmOneTouchReceiveWindow.OpenByResources();
    }
}
