/*
 * Switches the battle control mode and keeps its buttons and the joystick in step. The buttons
 * array is indexed by control type, and only the button for the current type is shown. Start loads
 * the saved type, sets up the view, forwards this component's notifications to BattleController
 * and wires every button to OnClickChangeMode. A click sends ChangeControlType and then re-reads
 * OutSideData.ControlType, so the view shows the type as it stands once the notification has been
 * handled. The joystick view is reused if one exists and is otherwise created from joyPrefab.
 */
using UnityEngine;

using Assets.Scripts.Battle.View.Gesture;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.View.BattleUI 
{
   public class ModeUIView : BaseComponet
    {
        public GameObject joyPrefab;
        public UIButton[] buttons;
        public Animator buttonAni;
        public string aniName;
        /// <summary>
        /// Gates the button toggling in UpdateButton. It stays false until SetShow(true) is called.
        /// </summary>
        private bool show;

        private void Start()
        {
            OutSideData.LoadControlType();
            InitUIView(OutSideData.ControlType);
            this.addNotify(BattleController.instance.OnNotification);
            foreach (UIButton button in buttons)
            {
                EventDelegate.Add(button.onClick, OnClickChangeMode);
            }
        }

        /// <summary>
        /// Reuses the JoysticView singleton, or instantiates the prefab without a parent and binds
        /// it to BattleController.
        /// </summary>
        private JoysticView GetJoyView()
        {
            JoysticView joyView = JoysticView.instance;
            if (joyView == null)
            {
                GameObject joyGameObject = CreateUtils.CreateByPrefab(joyPrefab, null);
                joyView = joyGameObject.GetComponent<JoysticView>();
                joyView.SetController(BattleController.instance);
            }
            return joyView;
        }

        /// <summary>
        /// Removes the handlers added in Start.
        /// </summary>
        private void OnDestroy()
        {
            foreach (UIButton button in buttons)
            {
                EventDelegate.Remove(button.onClick, OnClickChangeMode);
            }
        }

        public void SetShow(bool show)
        {
            this.show = show;
            JoysticView joyView = GetJoyView();
            if (joyView != null)
            {
                joyView.gameObject.SetActive(show);
            }

            if (show)
            {
                InitUIView(OutSideData.ControlType);
            }
            else
            {
                SetModeButton(false, OutSideData.ControlType);
            }
        }

        public void OnClickChangeMode()
        {
            this.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.ChangeControlType));

            UpdateUIView(OutSideData.ControlType);
        }

        /// <summary>
        /// Plays the direct on/off state for the type and records which transition name counts as
        /// current, so UpdateUIView can tell whether a transition is needed.
        /// </summary>
        public void InitUIView(int type)
        {
            UpdateButton(type);
            if (buttonAni != null)
            {
                if (type == (int)OutSideData.ControllerType.Joystick)
                {
                    buttonAni.Play("RightButtonAutoOff");
                    aniName = "RightButtonBack";
                }
                else
                {
                    buttonAni.Play("RightButtonAutoOn");
                    aniName = "RightButtonChange";
                }
            }
        }

        public void UpdateUIView(int type)
        {
            UpdateButton(type);
            if (buttonAni != null)
            {
                if (type == (int)OutSideData.ControllerType.Joystick)
                {
                    // The transition plays only when the mode actually changes, so repeated
                    // updates with the same type do not replay it.
                    if (aniName != "RightButtonBack")
                    {
                        buttonAni.Play("RightButtonBack");
                        aniName = "RightButtonBack";
                    }
                }
                else
                {
                    if (aniName != "RightButtonChange")
                    {
                        buttonAni.Play("RightButtonChange");
                        aniName = "RightButtonChange";
                    }
                }
            }
        }

        private void UpdateButton(int type)
        {
            if (show)
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    // Example: with type 1, only buttons[1] is active.
                    buttons[i].gameObject.SetActive(type == i);
                }
            }
            
            JoysticView joyView = GetJoyView();
            if (joyView != null)
            {
                // The joystick always switches mode, even while the buttons are hidden.
                joyView.ChangeMode(type);
            }
        }

      
        /// <summary>
        /// All buttons are hidden first, then the one for type is set to show. type must be a valid
        /// index into buttons.
        /// </summary>
        public void SetModeButton(bool show, int type)
        {
            foreach (var button in buttons)
            {
                button.gameObject.SetActive(false);
            }
            buttons[type].gameObject.SetActive(show);

        }

        public void SetButtonShow(bool show)
        {
            JoysticView joyView = GetJoyView();
            if (joyView != null)
            {
                joyView.gameObject.SetActive(show);
            }
            // Also shows or hides the skill UI, so BattleView.instance must exist.
            BattleView.instance.skillUI.SetShow(show);
            SetModeButton(show, OutSideData.ControlType);
        }
    }
}
