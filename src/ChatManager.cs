using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD Text chat example's manager: chat participants register themselves, and each line
/// submitted in the input is shown above the next participant in turn, as floating HUD text.
/// </summary>
[AddComponentMenu("NGUI/Examples/Chat Manager")]
public class ChatManager : MonoBehaviour
{
	public static ChatManager instance;

	public UIInput input;
	public Color textColor = Color.white;
	public float stayDuration = 3f;

	List<ChatParticipant> mParticipants = new List<ChatParticipant>();
	int mNext = 0;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Start()
	{
		if (input != null)
		{
			EventDelegate.Add(input.onSubmit, OnSubmit);
		}
	}

	public void AddParticipant(ChatParticipant participant)
	{
		if (participant != null && !mParticipants.Contains(participant))
		{
			mParticipants.Add(participant);
		}
	}

	public void RemoveParticipant(ChatParticipant participant)
	{
		mParticipants.Remove(participant);
	}

	void OnSubmit()
	{
		if (input == null)
		{
			return;
		}
		string text = input.value;
		if (!string.IsNullOrEmpty(text))
		{
			Say(text);
		}
		input.value = string.Empty;
	}

	/// <summary>
	/// Shows the text above the next participant that still has its HUD label.
	/// </summary>
	public void Say(string text)
	{
		mParticipants.RemoveAll(p => p == null);
		for (int tries = 0; tries < mParticipants.Count; tries++)
		{
			ChatParticipant participant = mParticipants[mNext % mParticipants.Count];
			mNext = (mNext + 1) % mParticipants.Count;
			if (participant.hudText != null)
			{
				participant.hudText.Add(text, textColor, stayDuration);
				return;
			}
		}
	}
}
