// Stands in for NGUI's UITable: lays its (active) children out in columns, each row as tall and each column as
// wide as its largest child's widgets, with padding around each cell.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the children once at Start and again only when Reposition is called; NGUI's UITable also
/// repositions on its repositionNow flag, which this stub does not have.
/// </summary>
public class UITable : UIWidgetContainer
{
	public enum Direction
	{
		Down,
		Up,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;

	List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		var list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
		}
		Comparison<Transform> cmp = null;
		if (sorting == Sorting.Alphabetic) cmp = UIGrid.SortByName;
		else if (sorting == Sorting.Horizontal) cmp = UIGrid.SortHorizontal;
		else if (sorting == Sorting.Vertical) cmp = UIGrid.SortVertical;
		if (cmp != null)
		{
			var order = new Dictionary<Transform, int>();
			for (int i = 0; i < list.Count; ++i) order[list[i]] = i;
			// Ties keep the children's hierarchy order here, unlike NGUI, whose plain List.Sort
			// call leaves tied children in no set order.
			list.Sort((a, b) =>
			{
				int c = cmp(a, b);
				return c != 0 ? c : order[a].CompareTo(order[b]);
			});
		}
		return list;
	}

	protected virtual void Start()
	{
		Reposition();
	}

	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		if (list.Count > 0) RepositionVariableSize(list);
	}

	protected void RepositionVariableSize(List<Transform> children)
	{
		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		var bounds = new Bounds[children.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[rows];

		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}

		var colStart = new float[cols];
		for (int c = 1; c < cols; ++c) colStart[c] = colStart[c - 1] + colWidth[c - 1] + padding.x * 2f;
		var rowStart = new float[rows];
		for (int r = 1; r < rows; ++r) rowStart[r] = rowStart[r - 1] + rowHeight[r - 1] + padding.y * 2f;

		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			Bounds b = bounds[i];
			Vector3 pos = t.localPosition;
			pos.x = colStart[i % cols] + padding.x - b.min.x;
			float y = rowStart[i / cols] + padding.y;
			pos.y = direction == Direction.Down ? -y - b.max.y : y - b.min.y;
			t.localPosition = pos;
		}
	}
}
