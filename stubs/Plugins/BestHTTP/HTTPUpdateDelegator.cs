// Stand-in for BestHTTP: the hidden MonoBehaviour that lets HTTPManager run the callbacks once a frame.
using UnityEngine;

namespace BestHTTP
{
	public class HTTPUpdateDelegator : MonoBehaviour
	{
		void Update()
		{
			HTTPManager.OnUpdate();
		}
	}
}
