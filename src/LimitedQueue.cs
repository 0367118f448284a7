/*
 * First-in first-out queue on a List that holds at most size items; Enqueue on a full queue drops
 * the new item.
 */
using System;
using System.Collections.Generic;


public class LimitedQueue<T> 
{
	private List<T> queue;

	private int size;

	public LimitedQueue(int size)
	{
		queue = new List<T>();
		this.size = size;
	}
	
	public int Count
	{
		get {return queue.Count;}
	}
	
	public T Dequeue()
	{
		// Dequeue and Peek throw ArgumentOutOfRangeException on an empty queue.
		var result = queue[0];
		queue.RemoveAt(0);
		return result;
	}

	public void Enqueue(T item)
	{
		if(queue.Count >= size)
		{
			return;
		}
		queue.Add(item);
	}

	public T Peek()
	{
		return queue[0];
	}

	public void Clear()
	{
		queue.Clear();
	}

    /// <summary>
    /// 剔除空引用或空数据
    /// </summary>
    public void Refresh()
    {
        // For value types this also removes items equal to default, such as 0.
        queue.RemoveAll(x => x == null || x.Equals(default(T)));
    }

	public List<T>.Enumerator GetEnumerator()
	{
		return queue.GetEnumerator();
	}
}
