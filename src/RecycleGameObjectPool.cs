/*
 * Pools inactive GameObjects in Cycle queues keyed by object name. Enqueue hides an object,
 * parents it under the pool at local origin and adds it to the Cycle matching its name, creating
 * that Cycle if none exists. The Dequeue overloads find the Cycle by the template's name and pop
 * one object. On a miss they can instantiate a new copy instead. Every Cycle lookup is a linear
 * scan of the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RecycleGameObjectPool : MonoBehaviour
{
	// 容器池
	protected List<Cycle> cycles = new List<Cycle>();

	public List<Cycle> cycleLists {
		get { return cycles; }
	}

	// 建立單一Cycle
	public Cycle Creat(string key)
	{
		// Reuses an existing Cycle for the key instead of adding a duplicate, so each key maps to
		// one Cycle.
		Cycle cycle = cycles.FirstOrDefault( x=> x.key == key);
		if( cycle == null )
		{
			cycle = new Cycle(key);
			cycles.Add(cycle);
		}
		return cycle;
	}

	public Cycle Creat(GameObject obj)
	{
		return Creat(obj.name);
	}

	// 回收實體
	public void Enqueue(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		
		Cycle cycle = cycles.FirstOrDefault( x => x.key == obj.name);
		if( cycle == null )
			cycle = Creat(obj);
		
		cycle.Enqueue(obj);
	}
	
	// 回收實體
	public GameObject Dequeue(GameObject effect)
	{
		// Returns null both when no Cycle has this name and when that Cycle is empty.
		Cycle cycle = cycles.FirstOrDefault( x => x.key == effect.name);
		if( cycle == null )
			return null;
		
		return cycle.Dequeue();
	}
	
	public GameObject Dequeue(GameObject effect, Transform parent, Vector3 localPosition, bool isNullInstantiate = false)
	{
		GameObject obj = Dequeue(effect);
		
		if( obj == null )
		{
			if(isNullInstantiate)
			{
				obj = UnityEngine.Object.Instantiate(effect);
				// Removes the "(Clone)" suffix Unity appends, so a later Enqueue files the object
				// under the template's Cycle.
				obj.name = obj.name.Replace ("(Clone)", string.Empty);
			}
			else
			{
				return null;
			}
		}
		
		obj.transform.parent = parent;
		obj.transform.localPosition = localPosition;
		obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		obj.SetActive(true);
		return obj;
	}
	
	public GameObject Dequeue(GameObject effect, Vector3 pos, bool isNullInstantiate = false)
	{
		GameObject obj = Dequeue(effect);
		
		if( obj == null )
		{
			if(isNullInstantiate)
			{
				obj = UnityEngine.Object.Instantiate(effect);
				obj.name = obj.name.Replace ("(Clone)", string.Empty);
			}
			else
			{
				return null;
			}
		}
		
		// Unlike the other overload, parents to SceneRoot.go and sets a world position, leaving
		// rotation unchanged.
		obj.transform.parent = SceneRoot.go.transform;
		obj.transform.position = pos;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Gives null for an unknown key rather than creating a Cycle as Creat does.
	/// </summary>
	public Cycle this[string key] 
	{
		get { return cycles.FirstOrDefault( x => x.key == key);}
	}

	public int  CyclesCount 
	{
		get { return cycles.Count; }
	}

	public class Cycle
	{
		public string   key;
		public Queue<GameObject>	queue;

		public Cycle( string key )
		{
			queue = new Queue<GameObject>();
			this.key = key;
		}

		public int Count
		{
			get { return queue.Count; }
		}

		public void Enqueue(GameObject obj)
		{
			queue.Enqueue(obj);
		}

		/// <summary>
		/// Gives null on an empty queue instead of letting Queue.Dequeue throw.
		/// </summary>
		public GameObject Dequeue()
		{
		    GameObject obj = null;
		    if (Count > 0)
		    {
                obj = queue.Dequeue();
		    }

		    return obj;
		}
	}
}
