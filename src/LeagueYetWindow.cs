/*
 * Window that asks whether to create or join a league. Awake shows the question and hides both
 * sub-windows, and each button opens its window and hides this one. SetupInspector, run from the
 * context menu, finds the child buttons and the sibling Create and JoinGuild windows by name, then
 * rewires the click events. It also adds the create and join window components if they are
 * missing, gives each a reference back to this window, and runs their own setup.
 */
using System;
using UnityEngine;

public class LeagueYetWindow : MonoBehaviour {
	[Tooltip("建立或加入詢問視窗")]
	public GameObject FirstAsk;
	[Tooltip("建立按鈕")]
	public UIButton BtnCreate;
	[Tooltip("加入按鈕")]
	public UIButton BtnJoin;
	[Tooltip("建立視窗")]
	public GameObject CreateWindow;
	[Tooltip("加入視窗")]
	public GameObject JoinWindow;
	
	
	public void Awake () {
		FirstAsk.SetActive(true);
		CreateWindow.SetActive(false);
		JoinWindow.SetActive(false);
	}
	
	public void OnCreateClick () {
		CreateWindow.SetActive(true);
		gameObject.SetActive(false);
	}
	
	public void OnJoinClick () {
		JoinWindow.SetActive(true);
		gameObject.SetActive(false);
	}

	[ContextMenu("建立連結")]
	public void SetupInspector () {
		Action<UIButton, EventDelegate.Callback> set_event = (btn, clickEvent) =>{
			// A button that is not found is skipped instead of wired.
			if(btn == null){
				return;
			}
			// Clearing before adding keeps repeated setup runs from stacking duplicate click
			// handlers.
			btn.onClick.Clear();
			EventDelegate.Add(btn.onClick, clickEvent);
		};
		FirstAsk = gameObject;
		BtnCreate = FirstAsk.transform.FindChild("BtnCreate").GetComponent<UIButton>();
		set_event(BtnCreate, OnCreateClick);
		BtnJoin = FirstAsk.transform.FindChild("BtnJoin").GetComponent<UIButton>();
		set_event(BtnJoin, OnJoinClick);
		CreateWindow = transform.parent.FindChild("Create").gameObject;
		var create = CreateWindow.GetComponent<LeagueCreateWindow>();
		if(create == null){
			create = CreateWindow.AddComponent<LeagueCreateWindow>();
		}
		create.leagueYetWindow = gameObject;
		create.SetupInspector();
		JoinWindow = transform.parent.FindChild("JoinGuild").gameObject;
		var join = JoinWindow.GetComponent<LeagueJoinWindow>();
		if(join == null){
			join = JoinWindow.AddComponent<LeagueJoinWindow>();
		}
		join.leagueYetWindow = gameObject;
		join.SetupInspector();
	}


}
