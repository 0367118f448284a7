// Stands in for NGUI's UIPlaySound: plays a clip through NGUITools.PlaySound when the object is clicked, or when Play
// is called.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;

	protected virtual void OnClick()
	{
		Play();
	}

	public void Play()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
