/*
 * Base info panel for one owned holy treasure, shown either as an icon texture or as a rotating 3D
 * model under a dedicated camera, chosen by treasureShowType. OpenTreasureInfo resolves the
 * treasure by sid, then either loads the model in a coroutine and fills the text afterwards, or
 * loads the icon and fills the text at once. NotCreateModelUpdateTreasureInfo fills name and the
 * first exclusive buff, then refreshes the user display and calls the virtual UpdateButton hook.
 * ClearHolyTreasureInfo destroys the model and forgets the treasure, so the next open reloads it.
 */
using System;
using System.Collections;
using UnityEngine;

public class HolyTreasureInfoWindowBase : MonoBehaviour
{
	private enum TreasureShowTypeEnum{
		texture, model
	}

	[SerializeField] TreasureShowTypeEnum treasureShowType;
	/// <summary>
	/// The treasure currently shown; null after ClearHolyTreasureInfo.
	/// </summary>
	protected Packet.HolyTreasure holyTreasure;
	
	[SerializeField] private UITexture holyTreasureIcon;
	[SerializeField] private UILabel holyTreasureName;
	
	[SerializeField] private Vector3 createHolyTreasureModelPos;
	[SerializeField] private Camera holyTreasureModelCamera;
	private GameObject holyTreasureModel;
	
	[SerializeField] private UILabel buffName;
	[SerializeField] private UILabel buffIntro;
	[SerializeField] private GameObject noBuffHint;
	
	[SerializeField] private UITexture userIcon;
	[SerializeField] private UILabel useState;
	
	public void OpenTreasureInfo (int holyTreasureSId_)
	{

		// Reopening with the sid already shown returns early and leaves model and text untouched.
		if (holyTreasure != null && holyTreasureSId_ == holyTreasure.id) {		
			return;
		}

		if (holyTreasureModel != null) {
				// The previous model is destroyed immediately so it is gone before the new one is
				// parented under the same camera.
				DestroyImmediate (holyTreasureModel.gameObject);
				holyTreasureModel = null;
		}	

		holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID (holyTreasureSId_);
		gameObject.SetActive (true);
		if(treasureShowType == TreasureShowTypeEnum.model){
			float screenWidth = Convert.ToSingle (Screen.width);
			float screenHeight = Convert.ToSingle (Screen.height);
			float aspectRatio = screenWidth / screenHeight;
			const float DefaultAspectRatio = 4f / 3f;
			// True only when the screen is within 0.01 of 4:3: 1024x768 gives 1.333 and size 1.72;
			// 1920x1080 gives 1.778 and size 2.3.
			bool arIsBigger = Mathf.Abs (aspectRatio - DefaultAspectRatio) < 0.01f;
			
			holyTreasureModelCamera.orthographicSize = arIsBigger ? 1.72f : 2.3f;

			// In model mode the text is filled only after the model load finishes; in texture mode
			// it is filled at once.
			StartCoroutine (LoadTreasureModel ());
		}else{
			StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(holyTreasure.detail.spriteName, tex_ =>{
				holyTreasureIcon.mainTexture = tex_;
			}));
			NotCreateModelUpdateTreasureInfo (holyTreasureSId_);
		}
	}
	
	private IEnumerator LoadTreasureModel ()
	{
			HallowsData holyTreasureData_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData (holyTreasure.holyTreasureId);

			// Skips loading when data is missing or a model already exists.
			if (holyTreasureData_ != null && holyTreasureModel == null) { 
			// Waits for the asset; the callback puts an instance under the model camera at
			// createHolyTreasureModelPos and adds TreasureRotation. A null prefab leaves no model.
			yield return StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset (holyTreasureData_.assetShowId, prefab => {
				if (prefab == null) {
						return;
				}
				
				holyTreasureModel = CreateUtils.CreateByPrefab (prefab, holyTreasureModelCamera.gameObject.transform, true);
				if (holyTreasureModel == null) {
						TeldatiaDebug.Log ("沒載到聖器物件 : " + holyTreasureData_.assetId);
				} else {
				holyTreasureModel.transform.localPosition = createHolyTreasureModelPos;
				holyTreasureModel.AddComponent<TreasureRotation> ();

				}
			}));
	
		
		
		}
		// Runs even when data was missing or the load failed, so name and buff text are always
		// refreshed.
		NotCreateModelUpdateTreasureInfo (holyTreasure.id);
	
	}

	protected void NotCreateModelUpdateTreasureInfo (int holyTreasureSId_)
	{
		// The treasure is fetched again by sid so callers such as the unequip handler see current
		// service data.
		holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID (holyTreasureSId_);
		HallowsData haveHolyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData (holyTreasure.holyTreasureId);
		
		if (noBuffHint != null) {		
			noBuffHint.SetActive (false);		
		}
		
		// With no data, name and buff text are cleared and UpdateUser and UpdateButton are
		// skipped, so the user display and buttons keep their previous state.
		if (haveHolyTreasureData == null) {
			holyTreasureName.text = string.Empty;
			
			if(buffName != null){		
				buffName.text = string.Empty;
			}
			if(buffIntro != null){		
				buffIntro.text = string.Empty;	
			}
		} else {
			holyTreasureName.text = haveHolyTreasureData.name;
			
			// Only the first entry of exclusiveBuffGroup is shown; an empty or null group shows
			// the no-buff hint.
			if (haveHolyTreasureData.exclusiveBuffGroup != null && haveHolyTreasureData.exclusiveBuffGroup.Length > 0) {
				if(buffName != null){		
					buffName.text = haveHolyTreasureData.exclusiveBuffGroup [0].buffId.name;
				}
				if(buffIntro != null){					
					// The intro is the group's description followed directly by the buff's own
					// description.
					buffIntro.text = haveHolyTreasureData.exclusiveBuffGroup [0].description + haveHolyTreasureData.exclusiveBuffGroup [0].buffId.description;
				}				
			} else {
				if(buffName != null){		
					buffName.text = string.Empty;
				}
				if(buffIntro != null){		
					buffIntro.text = string.Empty;
				}
				if (noBuffHint != null) {		
					noBuffHint.SetActive (true);		
				}			
			}
			
			UpdateUser ();	
			UpdateButton ();
		}
	}
	
	public void UpdateUser ()
	{
		// Panels without user widgets skip this.
		if (userIcon == null || useState == null) {
			return;
		}

		// Defaults for a treasure held by no one, replaced below when a holder exists.
		string iconName = "ImgHeroIcon_000";
		string userState = TeldatiaModuleManager.dataModule.GetGameText ("EQUIP_USE_STATE_NOONE_USE");
		Packet.Partner user = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser (holyTreasure.id);

		if (user != null) {
			iconName = user.detail.icon;
			userState = TeldatiaModuleManager.dataModule.GetGameText ("EQUIP_USE_STATE_USING");
		}

		// Started on ViewManager.Inst, so the icon load keeps running even if this panel is
		// deactivated.
		ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset<Texture2D> (iconName, tex_ => {
			userIcon.mainTexture = tex_;
		}));

        useState.text = userState;
    }

    public void CloseHolyTreasureInfo()
    {
        ClearHolyTreasureInfo();
        gameObject.SetActive(false);
    }

	/// <summary>
	///清空資訊
	/// </summary>
	public void ClearHolyTreasureInfo() {
		StopCoroutine (LoadTreasureModel ());
		holyTreasureName.text = string.Empty;
			
		if (holyTreasureModel != null) {
				DestroyImmediate(holyTreasureModel.gameObject);
				holyTreasureModel = null;
		}

		// Clearing holyTreasure lets OpenTreasureInfo load again even for the same sid.
		holyTreasure = null;
	}

	/// <summary>
	/// Empty hook that subclasses override to refresh their buttons after the info changes.
	/// </summary>
	public virtual void UpdateButton ()
	{
	}
}
