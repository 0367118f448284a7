// Stands in for the HUD Text add-on of NGUI: floating texts (damage numbers...) shown as child labels that stay for a
// while, then rise and fade out and are removed.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	class Entry
	{
		public float time;
		public float stay;
		public UILabel label;
	}

	const float FadeDuration = 0.5f;
	const float RiseHeight = 40f;

	public int fontSize = 20;

	readonly List<Entry> mList = new List<Entry>();
	int mCounter = 0;

	/// <summary>Shows the text of the object in the colour for stayDuration seconds, below the texts already shown.</summary>
	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled || obj == null) return;

		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "HUDText " + (mCounter++);
		UILabel label = go.AddComponent<UILabel>();
		label.fontSize = fontSize;
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = obj.ToString();
		label.color = c;
		label.depth = mCounter;

		// The older texts move up by a line.
		foreach (Entry e in mList)
			if (e.label != null) e.label.transform.localPosition += new Vector3(0f, fontSize, 0f);

		mList.Add(new Entry { time = Time.realtimeSinceStartup, stay = stayDuration, label = label });
	}

	protected virtual void OnDisable()
	{
		foreach (Entry e in mList)
			if (e.label != null) Destroy(e.label.gameObject);
		mList.Clear();
	}

	protected virtual void Update()
	{
		float now = Time.realtimeSinceStartup;
		for (int i = mList.Count - 1; i >= 0; --i)
		{
			Entry e = mList[i];
			if (e.label == null)
			{
				mList.RemoveAt(i);
				continue;
			}
			float fading = now - e.time - e.stay;
			if (fading <= 0f) continue;
			if (fading >= FadeDuration)
			{
				Destroy(e.label.gameObject);
				mList.RemoveAt(i);
				continue;
			}
			e.label.alpha = 1f - fading / FadeDuration;
			Vector3 pos = e.label.transform.localPosition;
			pos.y += RiseHeight * Time.unscaledDeltaTime / FadeDuration;
			e.label.transform.localPosition = pos;
		}
	}
}
