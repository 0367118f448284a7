/*
 * Shows a chance percentage as three digit sprites that roll random digits and then land on the
 * real value, with the reward amount revealed when the roll ends. OpenByResources reuses the live
 * instance or loads one, and OpenByScene clamps the percent, splits it into digits and records the
 * open time. The roll starts from Update three seconds after opening or from the first click,
 * whichever comes first, and isStart keeps it to one start. A click after the roll has stopped
 * runs the confirm callback and destroys the window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class IAPStoreChancesWindow : FrontView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so a destroyed window is loaded again on the next
    /// open.
    /// </summary>
    static private IAPStoreChancesWindow inst;

    public UISprite Sprite_NumForHundred;
    public UISprite Sprite_NumForTen;
    public UISprite Sprite_NumForOne;

    private string chancesSpriteName = "ImgNumber0";
    /// <summary>
    /// In both digit arrays, index 0 holds the ones digit, 1 the tens and 2 the hundreds.
    /// </summary>
    private int[] shownDigits = new int[3];
    private int[] chanceDigits = new int[3];
    private int numNext;
    /// <summary>
    /// Seconds the random digits keep rolling before the real value replaces them.
    /// </summary>
    private float usingTime = 2; //以原始6次來區分的，沒有到6次意義,僅做為跳轉數字時間的算式//
    private int chance = 0;
    private bool isRunning;
    private DateTime startTime;
    private float delayTime;
    private bool isStart;
    private bool isStop;

    private int rareTop;
    public UILabel Label_RareTop;
    private int rareBottom;
    public UILabel Label_RareBottom;
    private int randomAmount;
    public UILabel Label_Amount;

    private System.Action confirmEndFunc;

    private bool canClick = true;

    void Awake()
    {
        inst = this;
    }

    public static void OpenByResources(int _rareTop, int _rareBottom, int _randomAmount, int _randomPercent, System.Action _confirmEndFunc = null)
    {
        if (inst == null)
        {
            // The window is built asynchronously, so its parameters are passed on when the loaded
            // instance calls back.
            GetFrontView<IAPStoreChancesWindow>((chancesWin) =>
            {
                chancesWin.OpenByScene(_rareTop, _rareBottom, _randomAmount, _randomPercent, _confirmEndFunc);
            });
        }
        else
        {
            inst.OpenByScene(_rareTop, _rareBottom, _randomAmount, _randomPercent, _confirmEndFunc);
        }
    }

    private void OpenByScene(int _rareTop, int _rareBottom, int _randomAmount, int _randomPercent, System.Action _confirmEndFunc = null)
    {
        rareTop = _rareTop;
        rareBottom = _rareBottom;
        randomAmount = _randomAmount <= 0 ? 0 : _randomAmount;

        // Clamps the percent into the rare range: with bottom 5 and top 80, 3 becomes 5 and 95
        // becomes 80; if bottom exceeds top, the top check runs last and wins.
        chance = _randomPercent < _rareBottom ? _rareBottom : _randomPercent;
        chance = chance > _rareTop ? _rareTop : chance;
        confirmEndFunc = _confirmEndFunc;
       
        Label_RareTop.text = rareTop.ToString() + "%";
        Label_RareBottom.text = rareBottom.ToString() + "%";

        // Shows whatever shownDigits holds, which is all zeros on a first open, until the roll
        // begins.
        setChancesSprite();
        setChancesNum();

        startTime = TeldatiaModuleManager.timeModule.Now;

        Open();
    }

    private void setChancesSprite()
    {
        GUIModule.SetSprite(Sprite_NumForOne, chancesSpriteName+shownDigits[0]);
        GUIModule.SetSprite(Sprite_NumForTen, chancesSpriteName+shownDigits[1]);
        GUIModule.SetSprite(Sprite_NumForHundred, chancesSpriteName+shownDigits[2]);
    }

    private void setChancesNum()
    {
        // For chance 57 this gives hundreds 0, tens (57 - 0) / 10 = 5 and ones 7; for 100 it gives
        // 1, 0, 0.
        chanceDigits[2] = chance / 100;
        chanceDigits[1] = (chance - 100 * chanceDigits[2])/10;
        chanceDigits[0] = chance % 10;
    }

    void Update()
    {
        if(!isStart)
        {
            TimeSpan tsShow = TeldatiaModuleManager.timeModule.Now - startTime;
            // Measured on the module clock from the time saved in OpenByScene.
            if (tsShow.TotalSeconds >= 3)
            {
                StartCoroutine(ChangeChancesSprite());
                isStart = true;
            }
        }


    }

    private IEnumerator ChangeChancesSprite()
    {
        isRunning = true;

        yield return new WaitForSeconds(delayTime);
        UIPlaySound ps = Sprite_NumForHundred.gameObject.GetComponent<UIPlaySound>();
        // Plays the roll sound attached to the hundreds sprite, if it has one.
        if (ps != null) { ps.Play(); }
        float countTime = Time.time;
        float nowTime = 0;

        while (true)
        {
            // Waits about one frame per step, so the digits change roughly once per frame.
            yield return new WaitForSeconds(Time.deltaTime);

            nowTime = Time.time - countTime;
            // Once usingTime is exceeded, the real digits, their sprites and the amount label are
            // set together, and isStop lets the next click confirm.
            if (nowTime > usingTime)
            {
                shownDigits[0] = chanceDigits[0];
                shownDigits[1] = chanceDigits[1];
                shownDigits[2] = chanceDigits[2];
                setChancesSprite();
                Label_Amount.text = randomAmount.ToString();
                isStop = true;
                break;
            }

            shownDigits[0] = Mathf.CeilToInt(UnityEngine.Random.Range(0, 10));
            shownDigits[1] = Mathf.CeilToInt(UnityEngine.Random.Range(0, 10));
            // The integer overload of Random.Range excludes its upper bound, so ones and tens roll
            // 0 to 9 and hundreds only 0 or 1.
            shownDigits[2] = Mathf.CeilToInt(UnityEngine.Random.Range(0, 2));
            setChancesSprite();
        }

        isRunning = false;
        StopCoroutine(ChangeChancesSprite());
    }

    public void OnClick()
    {
        // CanClickCheck lets at most one click through per half second.
        if (CanClickCheck())//避免雙重復擊
        {
            if (!isStart)
            {
                StartCoroutine(ChangeChancesSprite());
                isStart = true;
            }

            // Only true once the roll has finished; clicks before that do nothing more.
            if (isStop)
            {
                if (confirmEndFunc != null)
                {
                    confirmEndFunc();
                }
               
               
                Destroy(inst.gameObject);
            }
        }
    }

    /// <summary>
    /// Closes the gate and reopens it after 0.5 seconds through DelayClick.
    /// </summary>
    public bool CanClickCheck()
    {
        if (canClick)
        {
            canClick = false;
            StartCoroutine(DelayClick());
            return true;
        }
        return false;
    }

    IEnumerator DelayClick()
    {
        yield return new WaitForSeconds(0.5f);
        canClick = true;     
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
}
