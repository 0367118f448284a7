/*
 * Turns the on-screen joystick and the Attack, Roll and Fever buttons under this object into
 * battle events, which notify sends to whatever controller SetController registered. Start looks
 * up the four children and hooks their callbacks. InitButton then lays out the buttons and
 * switches the joystick on or off for the mode set by ChangeMode. A static instance is kept from
 * Awake until OnDestroy, which also unhooks every listener that Start added.
 */
using UnityEngine;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.Gesture
{
	public class JoysticView : BaseComponet
	{
		public ETCJoystick joystick;
		private bool tempActivated;
		private Vector3 touchStart;
		private ETCButton buttonAttack;
		private ETCButton buttonFever;
		private ETCButton buttonRoll;
		/// <summary>
		/// Layout mode, compared with OutSideData.ControllerType.Joystick; any other value picks
		/// the second button layout and disables the joystick.
		/// </summary>
		private int type = 0;
		/// <summary>
		/// True from a joystick move callback until its move end; while it is set, Update leaves
		/// the joystick's activation alone, so a drag over UI is not cut off.
		/// </summary>
		bool isMoveing = false;
		public static JoysticView instance;
		bool isKeyMoveing = false;
		
		void Awake ()
		{
			instance = this;
		}
		
		// Use this for initialization
		void Start ()
		{
			joystick = transform.Find ("Move").GetComponent<ETCJoystick> ();
			joystick.onMove.AddListener (OnMove);
			joystick.onMoveEnd.AddListener (OnMoveEnd);
			
			buttonAttack = transform.Find ("Attack").GetComponent<ETCButton> ();
			buttonAttack.onPressed.AddListener (OnPressDownCombo);
			
			buttonRoll = transform.Find ("Roll").GetComponent<ETCButton> ();
			buttonRoll.onPressed.AddListener (OnPressRoll);
			
			buttonFever = transform.Find ("Fever").GetComponent<ETCButton> ();
			buttonFever.onPressed.AddListener (OnPressDownFever);
			buttonFever.onUp.AddListener (OnUpFever);
			
			// Applies the mode again here because ChangeMode may have run before Start, when
			// InitButton returned early with no buttons.
			InitButton ();

		}

		public static void DestoryJoy ()
		{
			if (instance != null) {
				// DestroyImmediate removes the object at once rather than at the end of the frame.
				DestroyImmediate (instance.gameObject);
			}
		}

		public void OnDestroy ()
		{
			if (joystick != null) {
				joystick.onMove.RemoveAllListeners ();
				joystick.onMoveEnd.RemoveAllListeners ();
			}
			
			if (buttonAttack != null) {
				buttonAttack.onPressed.RemoveAllListeners ();
			}
			
			if (buttonFever != null) {
				buttonFever.onPressed.RemoveAllListeners ();
				buttonFever.onUp.RemoveAllListeners ();
			}
			
			if (buttonRoll != null) {
				buttonRoll.onPressed.RemoveAllListeners ();
			}
			instance = null;
		}

		public void ChangeMode (int type)
		{
			this.type = type;
			InitButton ();
		}
		
		void InitButton ()
		{
			// The buttons stay null until Start has run; Start's own call to this method applies
			// the mode then.
			if (buttonAttack == null) {
				return ;
			}
			// In joystick mode every button gets PositionSetting layout 0 (pos1) and the joystick
			// is on; otherwise each gets layout 1 (pos2) and the joystick is off.
			if (type == (int)OutSideData.ControllerType.Joystick) {
				buttonAttack.GetComponent<PositionSetting> ().Change (0);
				buttonFever.GetComponent<PositionSetting> ().Change (0);
				buttonRoll.GetComponent<PositionSetting> ().Change (0);
				
				joystick.activated = true;
			} else {
				buttonAttack.GetComponent<PositionSetting> ().Change (1);
				buttonFever.GetComponent<PositionSetting> ().Change (1);
				buttonRoll.GetComponent<PositionSetting> ().Change (1);
				
				joystick.activated = false;
			}
		}
		
		void OnDisable ()
		{
			if (joystick != null) {
				joystick.activated = false;
			}
		}
		
		// Update is called once per frame
		public void Update ()
		{
			// Reads the global control type, not the local type field.
			if (OutSideData.ControlType == (int)OutSideData.ControllerType.Joystick) {
				// While not dragging, the joystick is active only when the pointer is not over an
				// NGUI object; the ! uses Unity's object-to-bool conversion, so a null
				// hoveredObject gives true.
				if (!isMoveing)
					joystick.activated = !UICamera.hoveredObject;
			}

		}
		public void SetController (BaseComponet controller)
		{

			// Registers the controller's OnNotification as a receiver of every later notify call.
			this.addNotify (new System.EventHandler (controller.OnNotification));
		}

		void OnMove (Vector2 axis)
		{
			isMoveing = true;
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.JoystickMove, axis));
		}
		
		void OnMoveEnd ()
		{
			isMoveing = false;
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.JoystickMoveEnd));
		}
		bool isKeyboardMove ()
		{
			return Input.GetAxis ("Horizontal"
			) != 0
			|| Input.GetAxis ("Vertical"
			) != 0;
		}
		void OnKeyboardMove (Vector2 axis)
		{
			// Keyboard movement reports the same JoystickMove and JoystickMoveEnd actions as the
			// touch joystick but tracks them in its own flag.
			isKeyMoveing = true;
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.JoystickMove, axis));
		}
		void OnKeyboardMoveEnd ()
		{
			isKeyMoveing = false;
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.JoystickMoveEnd));
		}

		void OnPressDownCombo ()
		{
			// Button presses use NormalEventArgs2, while movement and Ult use NormalEventArgs.
			notify (NormalEventArgs2.GetInstance (NormalEventArgs2.Action.JoystickComboDown));
		}
		void OnPressDownFever ()
		{
			notify (NormalEventArgs2.GetInstance (NormalEventArgs2.Action.JoystickFeverDown));
		}
		void OnUpFever ()
		{
			notify (NormalEventArgs2.GetInstance (NormalEventArgs2.Action.JoystickFeverUp));
		}
		void OnPressSpecial1 ()
		{
			// The number passed with Ult picks the special slot, 1 to 3 across these three
			// handlers.
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.Ult, 1));
		}
		void OnPressSpecial2 ()
		{
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.Ult, 2));
		}
		void OnPressSpecial3 ()
		{
			notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.Ult, 3));
		}

		void OnPressRoll ()
		{
			notify (NormalEventArgs2.GetInstance (NormalEventArgs2.Action.RollButtonDown));
		}
	}
}
