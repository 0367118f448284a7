/*
 * Battle HUD: shows both leagues' names and icons, the resource bar, own score and number, action
 * points, event coin and time left, and sends button actions to the controller. Awake seeds the
 * labels from TempData, because the animations parse the current label text as their start value.
 * Model notifications reach OnNotification, which routes by action name to the UpdateView
 * overloads. A score broadcast restarts the score and resource coroutines, stopping any running
 * one first. FlagView reads the public flagOpen to decide whether its markers show.
 */
using UnityEngine;
using Packet;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Controller;
using System;
using System.Collections;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightUIView : BaseComponet
    {
        public UISlider sliderMyResource;
        public UILabel labelMyResource;
        public UISlider sliderEnemyResource;
        public UILabel labelEnemyResource;
        public GameObject gbLight;
        public UILabel labelECoin;
        public UILabel labelMyScore;
        public UILabel labelMyNumber;
        public UILabel labelOverTime;
        public UILabel labelMyName;
        public UILabel labelEnemyName;
        public UITexture textureMyIcon;
        public UITexture textureEnemyIcon;
        public UILabel labelActionAcount;
        public UIButton buttonEvent;
        public UIButton buttonPlayerPos;
        public GameObject gbInfo;
        public UIButton buttonInfo;
        public UIButton buttonInfoClose;
        public UIButton buttonWp;
        public FlagView[] flagView;
        public UIButton buttonFlag;
        public Animator animatorFlag;
        /// <summary>
        /// Toggled by ButtonFlag_OnClick and CloseFlagList; each FlagView reads it every frame.
        /// </summary>
        public bool flagOpen;

        /// <summary>
        /// Run counter: each PointAnimation takes the next value as its id and quits once a newer
        /// run has raised it.
        /// </summary>
        private int pointRun;
        /// <summary>
        /// Handles kept so UpdateView can stop the previous run before starting a new one on the
        /// same labels.
        /// </summary>
        private Coroutine scoreCoroutine;
        private Coroutine resourceCoroutine;

        /// <summary>
        /// Must run before any animation, since ScoreAnimation and ResourceAnimation parse these
        /// labels with float.Parse and double.Parse.
        /// </summary>
        void Awake()
        {
            UpdateResourceView(TempData.myResource, TempData.enemyResource);
            labelMyScore.text = TempData.myScore + string.Empty;
            buttonFlag.gameObject.SetActive(false);
        }

        void Start()
        {
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);

            buttonEvent.onClick.Add(new EventDelegate(ButtonEvent_OnClick));
            buttonPlayerPos.onClick.Add(new EventDelegate(ButtonPlayerPos_OnClick));
            buttonInfo.onClick.Add(new EventDelegate(ButtonInfo_OnClick));
            buttonInfoClose.onClick.Add(new EventDelegate(ButtonInfoClose_OnClick));
            buttonFlag.onClick.Add(new EventDelegate(ButtonFlag_OnClick));
            buttonWp.onClick.Add(new EventDelegate(ButtonWp_OnClick));
        }

        /// <summary>
        /// Fires on every left-button release anywhere on screen, including releases over buttons.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Touch));
            }
        }

        /// <summary>
        /// Starts from the number before "/" in the label, so the label must already hold the
        /// "point/max" form written by UpdateView(int, int). Each frame it moves by deltaTime times
        /// the full difference, so it reaches the target in about one second. For example, "4/10"
        /// toward 9 gains about 0.083 per frame at 60 fps.
        /// </summary>
        IEnumerator PointAnimation(int targetPoint, int maxPoint)
        {
            pointRun++;
            int id = pointRun;

            int index = labelActionAcount.text.IndexOf("/");
            double oldPont = float.Parse(labelActionAcount.text.Substring(0, index));
            double addValue = targetPoint - oldPont;
            // The id check stops an older run as soon as a newer PointAnimation has started.
            while (targetPoint != oldPont && id == pointRun)
            {
                oldPont += Time.deltaTime * addValue;
                if (addValue > 0 && oldPont > targetPoint)
                {
                    oldPont = targetPoint;
                }
                else if (addValue < 0 && oldPont < targetPoint)
                {
                    oldPont = targetPoint;
                }
                UnityEngine.Debug.Log(oldPont + " " + targetPoint);
                // The shown value is floored at 0 and truncated to an int for display.
                if ((int)oldPont < 0)
                {
                    oldPont = 0;
                }
                labelActionAcount.text = ((int)oldPont) + "/" + maxPoint;
                yield return null;
            }
        }

        /// <summary>
        /// Rolls the score label to targetResource; each step is at least 1 toward the target, and
        /// the overshoot clamps below end the loop on the target.
        /// </summary>
        IEnumerator ScoreAnimation(int targetResource)
        {
            MusicManager.PlaySE_BarRun();

            // The start value comes from the label text, which Awake or an earlier run left
            // numeric.
            double oldResource = float.Parse(labelMyScore.text);
            double addValue = targetResource - oldResource;
            while (targetResource != oldResource)
            {
                // Example: label 100, target 130, deltaTime 0.016 gives 0.48, which rounds up to
                // 1, so the label gains 1 per frame. A gap of 3000 gives 48 per frame.
                oldResource += Math.Sign(addValue) * Math.Ceiling(Math.Abs(Time.deltaTime * addValue));
                if (addValue > 0 && oldResource > targetResource)
                {
                    oldResource = targetResource;
                }
                else if (addValue < 0 && oldResource < targetResource)
                {
                    oldResource = targetResource;
                }
                labelMyScore.text = oldResource + string.Empty;
                yield return 0;
            }
        }

        /// <summary>
        /// Animates both resource values together; the loop runs until both reach their targets. A
        /// side already at its target has Sign 0 and stays put.
        /// </summary>
        IEnumerator ResourceAnimation(int targetResource, int targetEnemyResource)
        {
            double oldResource = double.Parse(labelMyResource.text);
            double oldEnemyResource = double.Parse(labelEnemyResource.text);
            double addValue = targetResource - oldResource;
            double addEnemyValue = targetEnemyResource - oldEnemyResource;
            while (targetResource != oldResource || targetEnemyResource != oldEnemyResource)
            {
                oldResource += Math.Sign(addValue) * Math.Ceiling(Math.Abs(Time.deltaTime * addValue));
                if (addValue > 0 && oldResource > targetResource)
                {
                    oldResource = targetResource;
                }
                else if (addValue < 0 && oldResource < targetResource)
                {
                    oldResource = targetResource;
                }

                oldEnemyResource += Math.Sign(addEnemyValue) * Math.Ceiling(Math.Abs(Time.deltaTime * addEnemyValue));
                if (addEnemyValue > 0 && oldEnemyResource > targetEnemyResource)
                {
                    oldEnemyResource = targetEnemyResource;
                }
                else if (addEnemyValue < 0 && oldEnemyResource < targetEnemyResource)
                {
                    oldEnemyResource = targetEnemyResource;
                }
                // Steps are whole numbers that start from integer label text, so the int cast
                // loses nothing before the labels and sliders are redrawn.
                UpdateResourceView((int)oldResource, (int)oldEnemyResource);
                yield return 0;
            }
        }

        public void SetEventAndTeamButton(bool show)
        {
            buttonEvent.gameObject.SetActive(show);
            buttonPlayerPos.gameObject.SetActive(show);
        }

        public void CloseEventButton()
        {
            buttonEvent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each slider shows its side's share of the total; the float total keeps the division
        /// fractional. For example, 300 and 100 give 0.75 and 0.25. When both are 0, the slider
        /// values are left unchanged.
        /// </summary>
        void UpdateResourceView(int myResource, int enemyResource)
        {
            float totalResource = myResource + enemyResource;
            labelMyResource.text = myResource + string.Empty;
            if (totalResource != 0)
            {
                sliderMyResource.value = myResource / totalResource;
            }
            labelEnemyResource.text = enemyResource + string.Empty;
            if (totalResource != 0)
            {
                sliderEnemyResource.value = enemyResource / totalResource;
            }
            UpdateLightPos();
        }

        /// <summary>
        /// Places the light at local x equal to my share times 400 with fixed y -45; for example, a
        /// share of 0.75 puts it at x 300.
        /// </summary>
        void UpdateLightPos()
        {
            Vector3 vec = sliderMyResource.gameObject.transform.position;
            gbLight.transform.localPosition = new Vector3(sliderMyResource.value * 400, -45, 0);
        }

        /// <summary>
        /// 战斗状态
        /// </summary>
        public void UpdateView(LeagueBattleGetFightStatePacketRes res)
        {
            // The view is shown even when the player has no league data; the return skips all
            // league widgets.
            this.gameObject.SetActive(true);
            if (res.myLeagueData == null)
            {
                //没有参加联盟
                return;
            }

            gbLight.SetActive(true);

            //小旗子按钮
            buttonFlag.gameObject.SetActive(res.myLeagueData.isLeader);

            //我的头像
            labelMyName.text = res.myLeagueData.leagueName;
            LeagueBattleView.LoadHeroIcon(this, res.myLeagueData.leaguePartnerId, textureMyIcon);

            //敌人的头像
            labelEnemyName.text = res.pkLeagueData.leagueName;
            LeagueBattleView.LoadHeroIcon(this, res.pkLeagueData.leaguePartnerId, textureEnemyIcon);

            //界面其他部分-积分等
            UpdateView(res.score);
        }

        public void UpdateView(LeagueBattleScoreBcPacket scoreBc)
        {
            labelMyNumber.text = scoreBc.myNumber + string.Empty;
            // Playing the scale tween forward, then reversing it in Back when it finishes, makes
            // the number pulse once.
            labelMyNumber.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(Back));
            labelMyNumber.GetComponent<TweenScale>().PlayForward();
            if (scoreCoroutine != null)
            {
                // Stopping the old run keeps two coroutines from writing the same label with
                // different targets.
                StopCoroutine(scoreCoroutine);
            }
            scoreCoroutine = StartCoroutine(ScoreAnimation(scoreBc.myScore));
            if (resourceCoroutine != null)
            {
                StopCoroutine(resourceCoroutine);
            }
            resourceCoroutine = StartCoroutine(ResourceAnimation(scoreBc.myResource, scoreBc.enemyResource));
        }

        /// <summary>
        /// Writes the "point/max" form that PointAnimation parses.
        /// </summary>
        public void UpdateView(int point, int pointMax)
        {
            labelActionAcount.text = point + "/" + pointMax;
        }

        void Back()
        {
            labelMyNumber.GetComponent<TweenScale>().PlayReverse();
        }

        /// <summary>
        /// Plays the close animation only when the list is open, so repeated calls do not replay
        /// it.
        /// </summary>
        public void CloseFlagList()
        {
            if (flagOpen)
            {
                animatorFlag.Play("AnimaBannerClose");
                flagOpen = false;
            }
        }

        void ButtonWp_OnClick()
        {
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.ShowBuyWpView));
        }

        void ButtonEvent_OnClick()
        {
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.FightAction));
        }

        void ButtonPlayerPos_OnClick()
        {
            this.notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.PlayerPos));
        }

        void ButtonInfo_OnClick()
        {
            gbInfo.SetActive(true);
        }

        void ButtonInfoClose_OnClick()
        {
            gbInfo.SetActive(false);
        }

        void ButtonFlag_OnClick()
        {
            if (flagOpen)
            {
                CloseFlagList();
            }
            else
            {
                animatorFlag.Play("AnimaBannerOpen");
                flagOpen = true;
            }
        }

        /// <summary>
        /// Handles only model notifications. The action is matched by the event's string form, and
        /// the payload is read from model[1].
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {
            if (sender.GetType() == typeof(LeagueBattleModel))
            {
                LeagueBattleModel model = (LeagueBattleModel)sender;
                string action = e.ToString();

                if (action == MVEventArgs.Action.GameTime.ToString())
                {
                    GameTimeModel gameTimeModel = (e as MVEventArgs).model[1] as GameTimeModel;
                    if (gameTimeModel.gameOverTime != null)
                    {
                        // Shows "--:--" once gameOverTime has arrived or while joinOverTime has
                        // not yet arrived; otherwise it shows the remaining game time as mm:ss.
                        if (gameTimeModel.gameOverTime.IsArriver() || !gameTimeModel.joinOverTime.IsArriver())
                        {
                            this.labelOverTime.text = "--:--";
                        }
                        else
                        {
                            this.labelOverTime.text = gameTimeModel.gameOverTime.GetDurationTime().ToString("mm:ss");
                        }
                    }
                }
                else if (action == MVEventArgs.Action.Ecoin.ToString())
                {
                    int ecoin = (int)(e as MVEventArgs).model[1];
                    labelECoin.text = ecoin + string.Empty;
                }
                else if (action == MVEventArgs.Action.FightState.ToString())
                {
                    UpdateView(model.GetFightState());
                }
                else if (action == MVEventArgs.Action.ScoreBC.ToString())
                {
                    LeagueBattleScoreBcPacket scoreBc = (LeagueBattleScoreBcPacket)(e as MVEventArgs).model[1];
                    UpdateView(scoreBc);
                }
                else if (action == MVEventArgs.Action.Wp.ToString())
                {
                    int point = (int)(e as MVEventArgs).model[1];
                    UpdateView(point, model.GetWpModel().GetMaxActionPoint());
                }
                else if (action == MVEventArgs.Action.RankData.ToString())
                {
                    // Rank data hides the resource light.
                    gbLight.SetActive(false);
                }
            }
        }
    }
}
