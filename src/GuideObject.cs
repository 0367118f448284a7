/*
 * Greys out and disables a guide button whose system is not open, rechecked each time the object
 * is enabled; clicking switches to that system's view by the enum's name.
 */
using UnityEngine;
/// <summary>
/// 引導視窗裡每一個引導按鈕
/// </summary>
public class GuideObject : MonoBehaviour
{
		private UIWidget[] widgets;
		private UIButton button;
		public SystemIdEnum systemIdEnum;
	
		void OnEnable ()
		{	
				bool isOpen = TeldatiaModuleManager.guiModule.IsSystemOpen (systemIdEnum);

				//更新顏色
				if (widgets == null) {
						// Widgets and button are looked up once on first enable and cached, so
						// children added later are not recoloured.
						widgets = transform.GetComponentsInChildren<UIWidget> ();						
				}							
				// Closed buttons are tinted dark grey (60,60,60); open ones are reset to white.
				Color closedColor = new Color32 (60, 60, 60, 255);
				foreach (UIWidget w in widgets) {
						w.color = isOpen ? Color.white : closedColor;
				}	
				//更新按鈕狀態
				if (button == null) {			
						button = transform.GetComponentInChildren<UIButton> ();
				}
				button.isEnabled = isOpen;
				button.SetState (isOpen ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	
		public void OnClick_System ()
		{
				TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName (systemIdEnum.ToString ());
		}
}
