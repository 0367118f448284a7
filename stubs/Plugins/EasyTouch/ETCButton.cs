// Stand-in for EasyTouch Controls: ETCButton, the on-screen button. With no touch screen it is pressed only when
// code calls Press/Release, which fire onPressed/onUp while the button is activated.
using UnityEngine.Events;

public class ETCButton : ETCBase
{
	public class OnPressedHandler : UnityEvent { }
	public class OnUPHandler : UnityEvent { }

	public OnPressedHandler onPressed = new OnPressedHandler();
	public OnUPHandler onUp = new OnUPHandler();

	public void Press()
	{
		if (activated)
			onPressed.Invoke();
	}

	public void Release()
	{
		if (activated)
			onUp.Invoke();
	}
}
