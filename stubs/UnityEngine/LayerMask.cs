// Stands in for the Unity engine: LayerMask and the layer names. The built-in layers keep Unity's numbers; any other
// layer name gets the next free number from 8 up the first time it is asked for (the project's layer table).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly List<string> s_Names = new List<string>(new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null
		});

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (s_Names)
			{
				int index = s_Names.IndexOf(layerName);
				if (index >= 0)
				{
					return index;
				}
				if (s_Names.Count >= 32)
				{
					return -1;
				}
				s_Names.Add(layerName);
				return s_Names.Count - 1;
			}
		}

		public static string LayerToName(int layer)
		{
			lock (s_Names)
			{
				return layer >= 0 && layer < s_Names.Count ? s_Names[layer] ?? string.Empty : string.Empty;
			}
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
