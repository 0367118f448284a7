// Stands in for NGUI's UIPlaySound: plays a clip through NGUITools.PlaySound when the object is clicked (or on the
// chosen trigger), or when Play is called.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;

	protected virtual void OnEnable()
	{
		if (trigger == Trigger.OnEnable) Play();
	}

	protected virtual void OnDisable()
	{
		if (trigger == Trigger.OnDisable) Play();
	}

	protected virtual void OnHover(bool isOver)
	{
		if ((trigger == Trigger.OnMouseOver && isOver) || (trigger == Trigger.OnMouseOut && !isOver)) Play();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if ((trigger == Trigger.OnPress && isPressed) || (trigger == Trigger.OnRelease && !isPressed)) Play();
	}

	protected virtual void OnClick()
	{
		if (trigger == Trigger.OnClick) Play();
	}

	public void Play()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
