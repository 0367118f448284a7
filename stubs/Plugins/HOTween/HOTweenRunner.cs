// Stand-in for HOTween (Holoville.HOTween): the hidden MonoBehaviour that advances the tweens once a frame.
using UnityEngine;

namespace Holoville.HOTween
{
	internal class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
