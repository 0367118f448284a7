/*
 * One draggable flag marker. Start takes its index from the GameObject name after the first four
 * characters, caches both cameras and the HUD, and parks the flag at pos. On press, Update selects
 * the flag through a 2D-camera hit or, failing that, a 3D-camera hit. On release, a drag ends in
 * Over, which reports OK with the grid under the finger or Fail. A plain 3D tap cancels and opens
 * the parent grid item. Model notifications move the flag onto a grid with PutFlagToGrid or back
 * with ResetPos.
 */
using UnityEngine;
using Packet;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Controller;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FlagView : BaseComponet
    {
        public Transform pos;

        private int index;
        private Camera camera2d;
        private Camera camera3d;

        /// <summary>
        /// Last drag event, stored by UpdateView(FingerMotionEvent) and read by Over on release.
        /// </summary>
        private FingerMotionEvent gesture;
        /// <summary>
        /// True while the flag sits on a grid; cleared by ResetPos. Update uses it to decide
        /// whether the first child shows.
        /// </summary>
        public bool isUse;
        /// <summary>
        /// Set only by a 3D-camera press on this flag, so a release without a drag counts as a tap.
        /// </summary>
        private bool isDown;
        private bool isMove;

        private FightUIView fightUIView;

        void Start()
        {
            camera2d = ((Assets.Scripts.LeagueBattle.Controller.LeagueBattleControl)BaseApp.GetControl()).FindCamera2D();
            camera3d = ((Assets.Scripts.LeagueBattle.Controller.LeagueBattleControl)BaseApp.GetControl()).FindCamera3D();

            // The name must hold an integer after its fourth character; for example, characters
            // "3" there give index 3. int.Parse throws otherwise.
            string nameStr = this.name.Substring(4);
            index = int.Parse(nameStr);
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);

            this.fightUIView = ((LeagueBattleControl)BaseApp.GetControl()).fightUIView;
            ResetPos();
        }

        /// <summary>
        /// Reparents under pos with a fixed local offset, scale and rotation, and marks the flag
        /// unused.
        /// </summary>
        public void ResetPos()
        {
            this.transform.parent = this.pos.transform;
            this.transform.localPosition = new Vector3(-20, 0, -1);
            this.transform.localScale = new Vector3(20, 20, 2);
            this.transform.localEulerAngles = new Vector3(0, 0, 0);
            isUse = false;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = camera2d.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The 3D ray is tried only when the 2D ray hits nothing at all, so any 2D collider
                // under the cursor blocks 3D selection.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        this.notify(OnCollisionEventArgs.GetInstance(OnCollisionEventArgs.Action.SelectFlag, index,"2d"));
                    }
                }
                else
                {
                    ray = camera3d.ScreenPointToRay(Input.mousePosition); 
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.gameObject == this.gameObject)
                        {
                            isDown = true;
                            this.notify(OnCollisionEventArgs.GetInstance(OnCollisionEventArgs.Action.SelectFlag, index,"3d"));
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // A drag takes precedence over a tap on the same release.
                if (isMove)
                {
                    Over(gesture);
                    isMove = false;
                    isDown = false;
                }
                else if (isDown)
                {
                    this.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.Cancel, index));
                    isDown = false;

                    //如果当前有旗子,点击则为显示旗子详细信息
                    GridMap.GridItemView itemView = this.transform.parent.GetComponent<GridMap.GridItemView>();
                    if (itemView != null)
                    {
                        itemView.ButtonGrid_OnClick();
                    }
                }
            }

            // The first child shows while the HUD banner list is open, or while the flag is
            // placed.
            if (fightUIView.flagOpen)
            {
                this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                if (isUse)
                {
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        public void UpdateView(FingerMotionEvent gesture)
        {
            this.gesture = gesture;
            Move(gesture);
        }

        public void UpdateView(Transform transform)
        {
            PutFlagToGrid(transform);
        }

        /// <summary>
        /// Packets for other flags are ignored. If the grid item cannot be found, the flag goes
        /// back to its home slot.
        /// </summary>
        public void UpdateView(LeagueBattleFlagBcPacket item)
        {
            if (item.flagIndex == this.index)
            {
                LeagueBattleControl control = (LeagueBattleControl)BaseApp.GetControl();
                GridMap.GridItemView itemView = control.GetGirdItemView(item.gridIndex);
                if (itemView != null)
                {
                    Transform trans = itemView.transform;
                    UpdateView(trans);
                }
                else
                {
                    ResetPos();
                }
            }
        }

        void Move(FingerMotionEvent gesture)
        {
            // Follows the finger in 2D-camera world space and marks the gesture as a drag for the
            // release branch.
            Vector3 vec = camera2d.ScreenToWorldPoint(gesture.Position);
            this.transform.position = vec;
            isMove = true;
        }

        /// <summary>
        /// Starts the flag at local y 1000 and tweens it down to 39 and up to scale 30 over 0.4
        /// seconds, a drop-in onto the grid.
        /// </summary>
        public void PutFlagToGrid(Transform tr)
        {
            this.transform.parent = tr;

            this.gameObject.transform.localPosition = new Vector3(-3, 1000, -27);
            this.gameObject.transform.localEulerAngles = new Vector3(45, 0, 0);
            TweenPosition.Begin(this.gameObject, 0.4f, new Vector3(-3, 39, -27));
            TweenScale.Begin(this.gameObject, 0.4f, new Vector3(30, 30, 30));
            MusicManager.PlaySE_Flag();
            isUse = true;
        }

        /// <summary>
        /// OK carries the flag index, the grid index and the grid object; Fail carries -1 as the
        /// grid index.
        /// </summary>
        void Over(FingerMotionEvent gesture)
        {
            if (gesture == null)
            {
                this.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.Fail, index, -1));
                return ;
            }

            GameObject hitGrid = GetHitGrid(gesture.Position);
            if (hitGrid)
            {
                GridMap.GridItemView gridItem = hitGrid.GetComponent<GridMap.GridItemView>();
                this.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.OK, index, gridItem.gridIndex, hitGrid));
            }
            else
            {
                this.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.Fail, index, -1));
            }
        }

        Vector3 Camer3DToCamera2DPos(GameObject gb)
        {
            Vector3 camera3dPos = camera3d.WorldToScreenPoint(gb.transform.position);
            return camera2d.ScreenToWorldPoint(camera3dPos);
        }

        /// <summary>
        /// 射线检测找到格子
        /// </summary>
        GameObject GetHitGrid(Vector3 pos)
        {
            Ray ray = camera3d.ScreenPointToRay(pos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.name == "GridItem")
                {
                    return hit.collider.gameObject;
                }
            }
            return null;
        }

        void OnFingerMove(FingerMotionEvent move)
        {
            this.notify(OnFingerMoveEvent.GetInstance(move));
        }

        /// <summary>
        /// Fight state replays every flag packet, and each UpdateView call skips packets whose
        /// flagIndex is not this flag's.
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {
            if (sender is LeagueBattleModel)
            {
                string action = e.ToString();
                if (action == MVEventArgs.Action.FightState.ToString())
                {
                    LeagueBattleModel model = (LeagueBattleModel)sender;
                    LeagueBattleGetFightStatePacketRes res = model.GetFightState();
                    LeagueBattleControl control = (LeagueBattleControl)BaseApp.GetControl();
                    if (res.flagDatas != null)
                    {
                        foreach (LeagueBattleFlagBcPacket flag in res.flagDatas)
                        {
                            UpdateView(flag);
                        }
                    }
                }
                else if (action == MVEventArgs.Action.Flag.ToString())
                {
                    LeagueBattleFlagBcPacket data = (e as MVEventArgs).model[1] as LeagueBattleFlagBcPacket;
                    if (data.flagIndex == index)
                    {
                        UpdateView(data);
                    }
                }
                else if (action == MVEventArgs.Action.UnFlag.ToString())
                {
                    int partnerId = (int)(e as MVEventArgs).model[1];
                    int gridIndex = (int)(e as MVEventArgs).model[2];

                    // The first payload value is matched against this flag's index; on a match the
                    // flag returns to its home slot.
                    if (partnerId == index)
                    {
                        ResetPos();
                    }
                }
            }
        }
    }
}
