// Stand-in for EasyTouch Controls: ETCJoystick, the on-screen stick. With no touch screen it moves only when code
// calls Move/MoveEnd, which fire onMove/onMoveEnd while the stick is activated.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : ETCBase
{
	public class OnMoveHandler : UnityEvent<Vector2> { }
	public class OnMoveEndHandler : UnityEvent { }

	public OnMoveHandler onMove = new OnMoveHandler();
	public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();

	public void Move(Vector2 axis)
	{
		if (activated)
			onMove.Invoke(axis);
	}

	public void MoveEnd()
	{
		if (activated)
			onMoveEnd.Invoke();
	}
}
