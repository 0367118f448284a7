// Stands in for NGUI's UIInput: a text field. Its value (cut to the character limit) is shown on its label; changes
// run onChange, Submit runs onSubmit. No keyboard is read.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit list is running.</summary>
	public static UIInput current;

	public UILabel label;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;

	public string value
	{
		get { return mValue ?? ""; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (value == mValue) return;
			mValue = value;
			if (label != null) label.text = value;
			Run(onChange);
		}
	}

	/// <summary>Runs the onSubmit list, as the return key would.</summary>
	public void Submit()
	{
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}
}
