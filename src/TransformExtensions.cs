/*
 * Walks a transform's hierarchy breadth-first and returns one array per depth, starting with the
 * transform itself.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TransformExtensions
{
    /// <summary>
	/// 按层级返回Transform.
    /// 父级transform为父节点，依次返回1维数组，依次递进，叫2维数组
	/// </summary>
	/// <returns>The array.</returns>
	public static Transform[][] To2DArray (this Transform transform)
	{
		List<Transform[]> levels = new List<Transform[]>();
		List<Transform> cur;
		List<Transform> pre = new List<Transform>();
		List<Transform> next = new List<Transform>();
		
		next.Add(transform);
		
		while(next.Count > 0)
		{
			pre.AddRange(next);
			next.Clear();
			cur = new List<Transform>();
			
			foreach(Transform trans in pre)
			{
				// Enumerating a Transform yields its direct children: a root with children A and
				// B, where A has child C, gives {root}, {A, B}, {C}.
				foreach(Transform t in trans)
				{
					next.Add(t);
				}
				cur.Add(trans);
			}
			pre.Clear();
			
			levels.Add(cur.ToArray());
		}
		
		return levels.ToArray();
	}
}
