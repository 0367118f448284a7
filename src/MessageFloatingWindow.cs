/*
 * Floating text view opened under an optional parent at an optional local position. It reuses one
 * live instance and can be closed through a static call.
 */
using UnityEngine;

/// <summary>
/// 做一個浮空疊上去的提示，不想寫Cloud了
/// </summary>
public class MessageFloatingWindow : FrontView
{
	private static MessageFloatingWindow inst;
	[SerializeField]
	private UILabel desc;

	private void Awake()
	{
		inst = this;
	}

	//外部呼叫Function
	public static void OpenByResources(string _message, Transform parent = null, Vector3? localPosition = null)
	{
		//如果生物件不存在
		if (inst == null)
			//實作生物件
			FrontView.GetFrontView<MessageFloatingWindow>(messageFloatingWin =>
            {
                messageFloatingWin.OpenByScene(_message, parent, localPosition);
            });
		else
			//開啟
			inst.OpenByScene(_message, parent, localPosition);
	}

	//開啟方法
	public void OpenByScene(string _message, Transform parent = null, Vector3? localPosition = null)
	{
        // Turns each two-character backslash-n sequence in the text into a real line break before
        // display.
        desc.text = _message.Replace("\\n", "\n");
        Open(parent, localPosition);
    }

	//銷毀，設定實體inst為空
	public override void OnDestroy()
	{
		base.OnDestroy();
		inst = null;
	}

	public static void Close()
	{
		// Closing with no live instance does nothing.
		if(inst == null)
		{
			return;
		}
		inst.OnClose();
	}
}
