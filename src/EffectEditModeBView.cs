/*
 * Drives an animation preview tool. On start it keeps itself alive across a scene load, loads the
 * map named by SceneName, and enables either the hero manager or the monster manager according to
 * SelectType. The enabled manager then creates its actor and stores it in thisActor, which OnGUI
 * reads. OnGUI draws two columns of buttons at the right edge of the screen, and each button plays
 * one animator state on that actor by name.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using ICSharpCode.SharpZipLib.Zip;

public class EffectEditModeBView : MonoBehaviour {

	public enum ActorType{
		HERO_TYPE = 0,
		MONSTER_TYPE ,
	};

	public EffectHeroManager ActorManager;
	public EffectMonsterManager MonsterManager;
	public ActorType SelectType;
	/// <summary>
	/// The prefab that EffectMonsterManager instantiates.
	/// </summary>
	public GameObject MonsterObject;
	public string SceneName = "Map_001_01_01";
	/// <summary>
	/// Read by EffectHeroManager.Start to choose which hero to build.
	/// </summary>
	public CrossAreaConsole.TeamHero teamHero = CrossAreaConsole.TeamHero.Char_001_妮雅;

	void Awake()
	{
		// Without this, the object and its manager references would be destroyed when LoadLevel
		// replaces the scene.
		DontDestroyOnLoad (this);
		Application.LoadLevel (SceneName);
		// Unity calls a component's Start only once it is first enabled, so only the selected
		// manager builds an actor.
		if (SelectType == ActorType.HERO_TYPE) {
			ActorManager.enabled = true;
		} else if (SelectType == ActorType.MONSTER_TYPE) {
			MonsterManager.enabled = true;
		}
	}

	void OnGUI()
	{
		if (SelectType == ActorType.HERO_TYPE) {
			// Buttons appear only after the hero has been created and the actor is a Hero; until
			// then the frame draws nothing.
			if(ActorManager.thisActor != null && ActorManager.thisActor as Hero){
				// GUI.Button returns true in the frame it is clicked, and Play jumps straight to
				// the named state, so each click restarts that clip. The left column sits at
				// screen width minus 100, the right column at minus 50, and rows are 20 pixels
				// apart.
				Animator anim = ActorManager.thisActor.GetComponent<Animator>();
				if(GUI.Button(new Rect(Screen.width - 100, 0, 50, 20), "登場")){
					anim.Play("Start");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 20, 50, 20), "待機")){
					anim.Play("Idle");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 40, 50, 20), "跑步")){
					anim.Play("Run");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 60, 50, 20), "翻滾")){
					anim.Play("Roll");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 80, 50, 20), "換入")){
					anim.Play("Change");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 100, 50, 20), "換出")){
					anim.Play("ChangeOut");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 120, 50, 20), "勝利")){
					anim.Play("Victory");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 140, 50, 20), "死亡")){
					anim.Play("Dead");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 0, 50, 20), "Att01")){
					anim.Play("Att01");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 20, 50, 20), "Att02")){
					anim.Play("Att02");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 40, 50, 20), "Att03")){
					anim.Play("Att03");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 60, 50, 20), "SP01")){
					anim.Play("SpecialSkill_01");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 80, 50, 20), "SP02")){
					anim.Play("SpecialSkill_02");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 100, 50, 20), "SP03")){
					anim.Play("SpecialSkill_03");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 120, 50, 20), "受擊")){
					anim.Play("Beaten");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 140, 50, 20), "Down")){
					anim.Play("Down");
				}

			}
		}
		else if(SelectType == ActorType.MONSTER_TYPE) {
			if(MonsterManager.thisActor != null && MonsterManager.thisActor as Monster){
				// The monster's Animator is looked up among its children, and its state names
				// differ from the hero's, such as Born and Skill01.
				Animator anim = MonsterManager.thisActor.GetComponentInChildren<Animator>();
				if(GUI.Button(new Rect(Screen.width - 100, 0, 50, 20), "出生")){
					anim.Play("Born");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 20, 50, 20), "待機")){
					anim.Play("Idle");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 40, 50, 20), "跑步")){
					anim.Play("Run");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 60, 50, 20), "死亡")){
					anim.Play("Dead");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 80, 50, 20), "受擊")){
					anim.Play("Beaten");
				}
				if(GUI.Button(new Rect(Screen.width - 100, 100, 50, 20), "擊倒")){
					anim.Play("Down");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 0, 50, 20), "Att01")){
					anim.Play("Att01");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 20, 50, 20), "Att02")){
					anim.Play("Att02");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 40, 50, 20), "Att03")){
					anim.Play("Att03");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 60, 50, 20), "SP01")){
					anim.Play("Skill01");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 80, 50, 20), "SP02")){
					anim.Play("Skill02");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 100, 50, 20), "SP03")){
					anim.Play("Skill03");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 120, 50, 20), "SP04")){
					anim.Play("Skill04");
				}
				if(GUI.Button(new Rect(Screen.width - 50, 140, 50, 20), "SP05")){
					anim.Play("Skill05");
				}

			}



		}

	}


}
