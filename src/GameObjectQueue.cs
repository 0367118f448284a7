/*
 * Keeps named FIFO queues of GameObjects, each a Cycle with a string id, in a list that is
 * searched linearly by id. Creat must be called for an id before Enqueue or Dequeue by id, because
 * those take FirstOrDefault's result and call into it, and a missing id yields null. Duplicate ids
 * are allowed, but lookups only ever reach the first one created.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class GameObjectQueue
{
		public class Cycle
		{
				public string id;
				public GameObject obj;
				public Queue<GameObject> queue;

				public Cycle (string id)
				{
						queue = new Queue<GameObject> ();
						this.id = id;
				}

				public int Count {
						get {
								return queue.Count;
						}
				}

				public void Enqueue (GameObject obj)
				{
						queue.Enqueue (obj);
				}

				/// <summary>
				/// Returns null and logs on an empty queue instead of throwing as Queue.Dequeue
				/// would.
				/// </summary>
				public GameObject Dequeue ()
				{
						GameObject d = null;
						if (Count == 0) {
								Debug.Log ("queue.Count==0");
						} else {
								d = queue.Dequeue ();
						}
						return d;
				}
		}



		protected List<Cycle> cycles = new List<Cycle> ();
		public GameObjectQueue ()
		{
		}
		
		public List<Cycle> cycleLists
		{
			get { return cycles; }
		}

		public Cycle Creat (string id)
		{
				Cycle t = new Cycle (id);
				cycles.Add (t);
				return t;
		}
	
		public void Enqueue (string id, GameObject obj)
		{
				Cycle cycle = cycles.FirstOrDefault (x => x.id == id);
				cycle.Enqueue (obj);
		}
	
		/// <summary>
		/// The dequeued object is discarded; use the indexer and Cycle.Dequeue to get it.
		/// </summary>
		public void Dequeue (string id)
		{
				Cycle cycle = cycles.FirstOrDefault (x => x.id == id);
				cycle.Dequeue ();
		}
	
		public Cycle this [string id] {
				get {
						return cycles.FirstOrDefault (x => x.id == id);
				}	
		}

		public int CyclesCount {
				get {
						return cycles.Count;
				}
		}
}
