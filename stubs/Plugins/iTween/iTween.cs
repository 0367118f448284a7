// Stand-in for iTween: iTween.MoveTo adds this component to the object, which moves its transform to "position" or
// along "path" over "time" as frames run, sending "onupdate" to the object each frame; iTween.Stop removes it.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutBack
	}

	private Vector3[] points;
	private float time = 1f;
	private EaseType easeType = EaseType.linear;
	private string onUpdate;
	private float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves the object in world space to args["position"], or through the points of args["path"].</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null)
			return;
		iTween tween = target.AddComponent<iTween>();
		Vector3 from = target.transform.position;
		if (args.Contains("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			tween.points = new Vector3[path.Length + 1];
			tween.points[0] = from;
			path.CopyTo(tween.points, 1);
		}
		else
		{
			tween.points = new Vector3[] { from, (Vector3)args["position"] };
		}
		if (args.Contains("time"))
			tween.time = System.Convert.ToSingle(args["time"]);
		if (args.Contains("easetype"))
			tween.easeType = (EaseType)args["easetype"];
		if (args.Contains("onupdate"))
			tween.onUpdate = (string)args["onupdate"];
	}

	/// <summary>Stops and removes every iTween on the object.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
			return;
		foreach (iTween tween in target.GetComponents<iTween>())
			Destroy(tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		transform.position = PointOnPath(Ease(t));
		if (!string.IsNullOrEmpty(onUpdate))
			gameObject.SendMessage(onUpdate, SendMessageOptions.DontRequireReceiver);
		if (t >= 1f)
			Destroy(this);
	}

	private float Ease(float t)
	{
		if (easeType == EaseType.easeOutBack)
		{
			const float s = 1.70158f;
			float u = t - 1f;
			return u * u * ((s + 1f) * u + s) + 1f;
		}
		return t;
	}

	/// <summary>A Catmull-Rom curve through the points, its ends extended by mirroring the neighbours.</summary>
	private Vector3 PointOnPath(float t)
	{
		if (points.Length == 2)
			return points[0] + (points[1] - points[0]) * t;
		int sections = points.Length - 1;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 p1 = points[i];
		Vector3 p2 = points[i + 1];
		Vector3 p0 = i > 0 ? points[i - 1] : p1 + (p1 - p2);
		Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2 + (p2 - p1);
		return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (-p0 + 3f * p1 - 3f * p2 + p3) * (u * u * u));
	}
}
