/*
 * Holds two anchor offsets for the ETCButton on the same object and applies one of them when the
 * button layout is switched.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.View.Gesture
{
	public class PositionSetting : MonoBehaviour
	{
		
		public Vector2 pos1;
		public Vector2 pos2;
		
		private ETCButton button;
		
		void Awake ()
		{
			button = GetComponent<ETCButton> ();
		}
	
		/// <summary>
		/// Type 0 selects pos1 and type 1 selects pos2; any other value leaves the offset
		/// unchanged.
		/// </summary>
		public void Change (int type)
		{
			if (type == 0) {
				button.anchorOffet = pos1;
			} else if (type == 1) {
				button.anchorOffet = pos2;
			}
		}
	}
}
