/*
 * Runs a card-matching mini-game of eight pairs that keeps going until SoftUpdateComplete is
 * called from outside. Start shuffles the values and gives them to the cards with clicks off.
 * UIRoutine then plays the intro, shows every face for three seconds and turns clicks on. OnClick
 * groups two picks and hands them to CheckPair, which removes matches and calls EndGame after
 * every eighth match. EndGame adds coins and either rebuilds the board or, once completion is
 * signaled, shows the finish button, which records the coins and invokes the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoftUpdateGame : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; cards and the countdown button reach the game through
    /// it, and a second instance would overwrite it.
    /// </summary>
    public static SoftUpdateGame inst { get; private set; }

    public GameObject heroCard;
    /// <summary>
    /// SetUI indexes it from 0 to 15, so it needs at least 16 cards.
    /// </summary>
    public SoftUpdateGameCard[] gameCards;
    public GameObject gameStart;
    public GameObject reciprocal;

    public UILabel thisEcoinLabel;
    public GameObject EcoinTop;
    public GameObject maxEcoinText;
    public UILabel totalEcoinLabel;

    public GameObject tip1;
    public GameObject tip2;

    public GameObject completeButton;
    public GameObject completeText;
    public GameObject completeHaveTimeText;

    /// <summary>
    /// Cap applied to EcoinTotal and shown as its denominator, e.g. setting 620 stores 500 and
    /// shows "500/500".
    /// </summary>
    int max = 500;
    int addEcoin = 50;
	/// <summary>
	/// True after the first card of a pair is picked; each accepted pick in OnClick flips it.
	/// </summary>
	bool waitingB = false;

	string Anim = "AnimaHero";
	SoftUpdateGameCard ACard;
	SoftUpdateGameCard BCard;	

	/// <summary>
	/// Two of each value from 1 to 8, making 8 pairs; SetRandomData draws from a copy, so this list
	/// stays intact across restarts.
	/// </summary>
	List<int> cardValues = new List<int>() { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8 };
	List<int> randomList = new List<int>();
	/// <summary>
	/// Never reset on restart, so CheckPair tests it modulo 8: matches 8, 16, 24 each end a board.
	/// </summary>
	int finishPair = 0;

	int _Ecoin;
	public int Ecoin
    {
        get
        {
            return _Ecoin;
        }
        set
        {
            _Ecoin = value;
            thisEcoinLabel.text = "x " + _Ecoin;
        }
    }

	int _EcoinTotal;
	public int EcoinTotal
    {
        get
        {
            return _EcoinTotal;
        }
        set
        {
            _EcoinTotal = Mathf.Min(value, max);
            totalEcoinLabel.text = _EcoinTotal + "/" + max;
        }
    }

    bool isSoftUpdateComplete = false;
    /// <summary>
    /// Assigned only by SoftUpdateComplete, so OnClickCompleteButton needs that call to have
    /// happened first.
    /// </summary>
    System.Action CompletedToScene;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        SetRandomData();
        SetUI();

        SetInitEcoinUI();

        StartCoroutine(UIRoutine());
    }

    void Update()
    {
        // The idle countdown runs only after completion is signaled and while the timed text is
        // not yet showing; OnClick resets it to noMoveTime.
        if (isSoftUpdateComplete && (! noMove))
        {
            noMoveCurrentTime -= Time.deltaTime;
            if (noMoveCurrentTime <= 0)
            {
                // After 10 idle seconds it switches to the timed text and stops counting until the
                // next click.
                ShowCompleteButton(true, true);
                noMove = true;
            }
            
        }
    }

	void SetRandomData()
	{
		randomList.Clear();

		var tempList = new List<int>();
		tempList.AddRange(cardValues);


		// Draws without replacement until every entry of cardValues is used, so randomList is a shuffled
		// copy with the same 16 values.
		int count = 1;
		do
		{
			// Unity's integer Random.Range excludes the upper bound, so the index is always a
			// valid position in the shrinking list.
			var random = Random.Range(0, tempList.Count);
			randomList.Add(tempList[random]);
			tempList.RemoveAt(random);

			count++;
		}
		while (count <= cardValues.Count);
		
	}
	
    void SetUI()
    {
        for (int i = 0; i < 16; i++)
        {
            gameCards[i].SetIndex(randomList[i]);
            // Colliders stay off through the intro, so no card can be picked while all faces are
            // shown.
            gameCards[i].OpenCollider(false);
        }
    }

    IEnumerator UIRoutine()
    {
        heroCard.SetActive(true);
        heroCard.GetComponent<Animator>().Play(Anim);

        // Timeline: intro animation, 0.67 s later the start banner, 1 s later all faces and the
        // reciprocal object, 3 s later faces hide and play begins.
        yield return new WaitForSeconds(0.67f);
        gameStart.SetActive(true);

        yield return new WaitForSeconds(1);
        OpenAllCard(true);
        reciprocal.SetActive(true);

        yield return new WaitForSeconds(3);
        OpenAllCard(false); StartGame();
    }

    void SetInitEcoinUI()
    {
        Ecoin = 0;
    }

	void StartGame()
	{
        foreach (var gameCard in gameCards)
        {
            gameCard.OpenCollider(true);
        }
	    tip1.SetActive(true);
	}

    public void RecordFinalEcoin()
    {
        LoginData.SetMiniGameCurrentEcoin(Ecoin);
    }

    void OpenAllCard(bool iOpen)
    {
        foreach (var gameCard in gameCards)
        {
            gameCard.ShowValue(iOpen);
        }
    }

    public void OnClick(SoftUpdateGameCard gameCard)
    {
        if (tip1.activeSelf) tip1.SetActive(false);

        // Any click, even one refused below, counts as activity: it restores the plain finish text
        // and restarts the idle countdown.
        if (isSoftUpdateComplete)
        {
            if (noMove)
            {
                ShowCompleteButton(true, false);
                noMove = false;
            }
            
            noMoveCurrentTime = noMoveTime;
        }

		// Picks are refused during CheckPair's delay, so a third card cannot open while a pair is
		// being judged.
		if (isCheckPair) return;

        if (waitingB)
        {
            gameCard.ShowValue(true);
            gameCard.OpenCollider(false);
            BCard = gameCard;

            StartCoroutine(CheckPair(ACard, BCard));
            waitingB = false;
        }
        else
        {
            gameCard.ShowValue(true);
            // Turning the collider off stops the same card from being picked as both halves of a
            // pair.
            gameCard.OpenCollider(false);
            ACard = gameCard;
            waitingB = true;
        }
    }
    public AudioClip default_se_ui_02;

    bool isCheckPair = false;

    bool noMove = false;
    int noMoveTime = 10;
    float noMoveCurrentTime = 10;

	IEnumerator CheckPair(SoftUpdateGameCard _ACard, SoftUpdateGameCard _BCard)
	{
		isCheckPair = true;
        // The pause lets the player see the second face before it is judged.
        yield return new WaitForSeconds(0.5f);
		if (_ACard.index == _BCard.index)
		{
            NGUITools.PlaySound(default_se_ui_02);

            _ACard.ShowLight(true);
			_BCard.ShowLight(true);
			

            // Matched cards glow for 0.2 s and are then deactivated; ReStart reactivates them.
            yield return new WaitForSeconds(0.2f); ;
            _ACard.gameObject.SetActive(false);
			_BCard.gameObject.SetActive(false);

            
            finishPair++;
            if (finishPair % 8 == 0)
            {
                EndGame();
            }
		}
		else
		{
			_ACard.ShowValue(false);
			_BCard.ShowValue(false);
			// On a mismatch both cards go face down and become clickable again.
			_ACard.OpenCollider(true);
			_BCard.OpenCollider(true);
		}
		isCheckPair = false;
	}

    void EndGame()
    {
        Ecoin += addEcoin;

        // Once completion is signaled, the board is not rebuilt; the player sees tip2 and the
        // timed finish text.
        if (isSoftUpdateComplete)
        {
            tip2.SetActive(true);
            ShowCompleteButton(true, true);            
        }
        else
        {
            ReStart();
        }
    }

    void ReStart()
    {
        // Reactivates the matched cards, turns every card face down and unlit, then reshuffles and
        // replays the intro; the coin count is kept.
        heroCard.SetActive(false);
        foreach (var card in gameCards)
        {
            card.gameObject.SetActive(true);
            card.ShowValue(false);
            card.ShowLight(false);
        }
        heroCard.SetActive(true);

        SetRandomData();
        SetUI();
        StartCoroutine(UIRoutine());
    }

    public void SoftUpdateComplete(System.Action CompletedToScene)
    {
        isSoftUpdateComplete = true;
        this.CompletedToScene = CompletedToScene;
        ShowCompleteButton(true, false);
    }
    void ShowCompleteButton(bool ishow,bool haveTime)
    {
        // When ishow is true, haveTime picks which of the two texts shows and the other is hidden.
        completeButton.SetActive(ishow);
        if (haveTime)
        {
            completeHaveTimeText.SetActive(ishow);
            completeText.SetActive(!ishow);
        }
        else
        {
            completeText.SetActive(ishow);
            completeHaveTimeText.SetActive(!ishow);
        }
    }

    public void OnClickCompleteButton()
    {
        // Stores this session's coins through LoginData before the callback runs.
        RecordFinalEcoin();
        CompletedToScene.Invoke();
    }

    void OnDestroy()
    {
        inst = null;
    }


    #region Editor

    [ContextMenu("自動設定所有卡牌")]
    public void SetCardArray()
    {
        gameCards = GetComponentsInChildren<SoftUpdateGameCard>();
    }
    #endregion
}
