// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the argument of a touch event.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public Vector2 position;
	}
}
