using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part of the battle maps the code loads by name (RoundData.mapAssetId): the engine's scene files can't be
/// had, so when a map loads, Build makes its SceneRoot with what the battle finds in it: the directional light the
/// stage removes, the monsters' born point, the heroes' start points (CrossAreaPoint) and the victory point.
/// </summary>
public static class BattleScenes
{
	private static bool registered;

	public static void Register()
	{
		if (!registered)
		{
			registered = true;
			SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
		}
	}

	public static void Build(string sceneName)
	{
		if (!TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().Any(x => x.mapAssetId == sceneName))
		{
			return;
		}
		SceneRoot root = new GameObject(sceneName).AddComponent<SceneRoot>();
		Child(root.transform, "Directional Light", Vector3.zero);
		root.bornPoints = new[] { Child(root.transform, "BornPoint", new Vector3(0, 0, 8)) };
		root.victoryPoint = Child(root.transform, "VictoryPoint", Vector3.zero);
		for (int i = 0; i < 2; i++)
		{
			CrossAreaPoint point = Child(root.transform, "Begin" + i, new Vector3(i, 0, 0)).gameObject.AddComponent<CrossAreaPoint>();
			point.type = CrossAreaPoint.Type.Begin;
			point.index = i;
		}
	}

	private static Transform Child(Transform parent, string name, Vector3 position)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		child.position = position;
		return child;
	}
}
