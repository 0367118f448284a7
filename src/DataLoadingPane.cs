/*
 * Shows a progress bar while the data module loads. DisplayLoadingProgress loads the prefab
 * through the asset module only when no instance exists and parents it under the first UI root.
 * The instance then copies the data module's progress into the bar every frame until IsDone.
 */
using UnityEngine;
using System.Collections;

public class DataLoadingPane : MonoBehaviour {
	public static DataLoadingPane Inst {
		get;
		private set;
	}

	[SerializeField]
	private UIProgressBar progressBar;

	void Awake() {
		Inst = this;
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(DisplayLoadingProgressRoutine());
	}
	
	void OnDestroy() {
		Inst = null;
	}

	public static void DisplayLoadingProgress() {
		if(Inst == null) {
			TeldatiaThread.Start(CreatePane());
		}
	}

	private static IEnumerator CreatePane() {
		IAssetModule assetModule = TeldatiaModuleManager.assetModule;
		AssetWork work = assetModule.CreateWork();
		work.Add("DataLoadingPane");
		yield return TeldatiaThread.inst.StartCoroutine(work.Wait());

		GameObject prefab = assetModule["DataLoadingPane"] as GameObject;
		NGUITools.AddChild(UIRoot.list[0].gameObject, prefab);
	}

	private IEnumerator DisplayLoadingProgressRoutine() {
		DataModule dataModule = null;
		// Waits each frame until the data module is registered before reading its progress.
		while((dataModule = TeldatiaModuleManager.dataModule) == null) {
			yield return null;
		}
		while(dataModule.IsDone == false) {
			progressBar.value = dataModule.progress;
			yield return null;
		}
		yield return null;
	}

	public void Destroy() {
		Destroy(gameObject);
	}
}
