/*
 * Destroys the GameObject it is on at once when clicked.
 */
using UnityEngine;

public class ClickCloseStandaloneMovie : MonoBehaviour
{
	public void OnClick()
	{
		DestroyImmediate(gameObject);
	}
}
