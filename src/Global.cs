/*
 * Records every GameObject made persistent across scene loads through this class, so Clear can
 * destroy them all at once; the list is then dropped and recreated lazily on the next add.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Global
{
	private static List<GameObject> cache;
	
	public static void DontDestroyOnLoad(GameObject go)
	{
		if(cache == null)
		{
			cache = new List<GameObject>();
		}
		cache.Add(go);
		// 避免場景切換則系統快取刪除。
		Object.DontDestroyOnLoad(go);
	}
	
	// 清除系統快取：畫面上用不到的程式。
	public static void Clear()
	{
		if(cache == null)
		{
			return;
		}
		GameObject[] gameObjects = cache.ToArray();
		for(int i = 0; i < gameObjects.Length; i++)
		{
			Object.Destroy(gameObjects[i]);
		}		
		cache.Clear();
		cache = null;
	}
}
