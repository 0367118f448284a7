using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;
using Xunit;

// Job 21, battles: a story stage's battle, started as BattleAdjustSystem's battle button starts it, opens BattleView,
// which builds its stage, map, heroes and monsters; the player's tap on the mode button puts the heroes on auto, and
// the fight runs under the game's AI and damage rules: the Slime King (a boss) shows, then a slime comes, and blows
// land when a weapon opened by an attack clip touches a body. Three partners kill the boss: the end sends
// BattleResultPacket as won, VirtualServer settles it and the battle report opens. One partner alone falls: the end
// sends the loss as the code sends it and goes back to the mission map. The battle leaves the game scene for its map,
// so it has a game of its own.
[Collection("Battle")]
public class BattleTests
{
	private readonly GameSession game;

	public BattleTests(GameSession game)
	{
		this.game = game;
		Assert.True(game.LoggedIn);
	}

	/// <summary>The stage's battle button with the team (its three slots), then auto on the battle view's mode button.</summary>
	private void Fight(long missionId, params Packet.Partner[] team)
	{
		Fight(missionId, OutSideData.ControllerType.Auto, team);
	}

	/// <summary>The stage's battle button with the team, then the battle view's mode button till the mode.</summary>
	private void Fight(long missionId, OutSideData.ControllerType mode, params Packet.Partner[] team)
	{
		MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		MissionData mission = TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == missionId);
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView));
		missions.SaveBattleDetail(BattleType.None, false);
		TeldatiaModuleManager.dataModule.teamService.team = team;
		TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
		missions.ChangeViewToBattle(mission, team.Where(x => x != null).Select(x => x.id).ToList(), 0);
		Assert.True(game.RunUntil(() => BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null, 1200));
		while (OutSideData.ControlType != (int)mode)
		{
			EventDelegate.Execute(BattleView.instance.modeUI.buttons[OutSideData.ControlType].onClick);
		}
	}

	[Fact]
	public void AStoryBossIsBeatenByAStrongTeamAndBeatsAWeakOne()
	{
		IBattleService battles = TeldatiaModuleManager.dataModule.battleService;
		IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
		Packet.Partner[] partners = partnerService.partners;

		// A team as the team edit picks it, each partner with its own battle model.
		Fight(9701, new long[] { 2101000004, 2101000005, 2102000001 }.Select(partnerService.GetMyPartnerByID).ToArray());
		Assert.True(game.RunUntil(() => ActorManager.instance.GetBoss() != null && ActorManager.instance.GetBoss().IsDie(), 6000));
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 1200));
		Assert.Equal(1, battles.mBattleResultType);
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);

		Fight(9701, partners[0], null, null);
		Hero hero = ActorManager.instance.GetUseHero();
		Assert.True(game.RunUntil(() => hero.IsDie(), 6000));
		Assert.False(ActorManager.instance.GetBoss().IsDie());
		Assert.True(game.RunUntil(() => battles.mBattleResultPacketRes != null && ViewManager.Inst.CurrentView is MissionCountryView, 1200));
		Assert.Equal(0, battles.mBattleResultType);
		Assert.Equal(0, battles.mBattleResultPacketRes.errorCode);
	}

	// The win that completes the master story's first list (3000011050, stage 1300001050) has the report's progress
	// update fetch the list, then the node of its next list (3000011650, in the same node 9250: FindNode), whose
	// answer replaces the node's lists before the report shows its clear.
	[Fact]
	public void AWonStoryListsReportUpdatesItsNextListsNode()
	{
		MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
		Fight(1300001050, new long[] { 2101000004, 2101000005, 2102000001 }.Select(partnerService.GetMyPartnerByID).ToArray());
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 6000));
		BattleReportView report = (BattleReportView)ViewManager.Inst.CurrentView;
		Packet.MissionList fetched = null;
		Assert.True(game.RunUntil(() => (fetched = missions.GetMissionListProgress(3000011050)) != null, 1200));
		Assert.True(game.RunUntil(() => report.ClearSprite.activeSelf, 1200));
		Assert.NotSame(fetched, missions.GetMissionListProgress(3000011050));
		Assert.Equal(1, missions.GetMissionListProgress(3000011050).progress);
		Assert.Null(Object.FindObjectOfType<MessageWindow>());
	}

	// An explore stage (MissionData 9487) has star rules: the battle's pause button shows them in the star pause window,
	// and the report of the win shows them with the stars held; a second win's report, with no three-star bonus to give,
	// goes through its three-star step too.
	[Fact]
	public void AnExploreStageShowsItsStarRulesOnPauseAndItsStarsOnItsReport()
	{
		Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		Fight(9487, partners[0], partners[1], partners[2]);
		string[] rules = { "全員存活", "全員生命50%以上", "不使用必殺技" };
		Assets.Scripts.Battle.View.BattleUI.PauseUIView pause = BattleView.instance.pauseUI;
		Assert.True(game.RunUntil(() => pause.starPauseWindowTexts.All(x => x.text != "")));
		EventDelegate.Execute(pause.pauseButton.GetComponent<UIButton>().onClick);
		Assert.True(pause.starPauseWindow.activeSelf);
		Assert.Equal(rules, pause.starPauseWindowTexts.Select(x => x.text));
		EventDelegate.Execute(pause.starPauseWindowBackBtn.onClick);
		// A star rule's comparison (logic 3 at least, as the rule of HP 50% and above has it; 4 at most; 5 equal) on
		// the heroes' count (type 9): each holds at its bound and fails past it.
		int heroes = ActorManager.instance.GetSelfList(1).Count();
		System.Func<int, int, ThreeStarRuleData> rule = (logic, value) => new ThreeStarRuleData { type = 9, logic = logic, conditionValue = value };
		System.Collections.BitArray held = BattleThreeStarRule.GetBattleStar(new BattleData { firstStarCondition = rule(3, heroes), secondStarCondition = rule(4, heroes), thirdStarCondition = rule(5, heroes) });
		Assert.True(held[0] && held[1] && held[2]);
		held = BattleThreeStarRule.GetBattleStar(new BattleData { firstStarCondition = rule(3, heroes + 1), secondStarCondition = rule(4, heroes - 1), thirdStarCondition = rule(5, heroes + 1) });
		Assert.False(held[0] || held[1] || held[2]);

		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView, 6000));
		BattleReportView report = (BattleReportView)ViewManager.Inst.CurrentView;
		Assert.True(game.RunUntil(() => report.StarBGObject.activeSelf && report.RuleLabelTexts[2].text != ""));
		Assert.Equal(rules, report.RuleLabelTexts.Take(3).Select(x => x.text));
		System.Collections.BitArray won = TeldatiaModuleManager.dataModule.battleService.mBattleRankBitArray;
		Assert.True(game.RunUntil(() => Enumerable.Range(0, 3).All(i => report.Stars[i].gameObject.activeSelf == won[i] && report.RuleStars[i].gameObject.activeSelf == won[i])));

		Fight(9487, partners[0], partners[1], partners[2]);
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is BattleReportView second && second != report, 6000));
		report = (BattleReportView)ViewManager.Inst.CurrentView;
		// Its three-star step places the star row (BattleReportView's places: beside the bonus, or centred with none).
		Assert.True(game.RunUntil(() => report.StarsParentObject.transform.localPosition.y == -14, 1200));
	}

	// The skills as a player runs them (story stage 9487, the hero fighting on its own, the skills by hand): a skill
	// button shows nothing to tap till the hero's SP reaches the skill's cost; SP fills as the hero attacks, the button
	// lights, and its tap plays the skill: its name shows, SP falls by its cost and its effect's blow takes the foe's HP
	// at the skill's rate.
	[Fact]
	public void ASkillButtonLightsAtItsCostAndItsTapPlaysTheSkill()
	{
		Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		Fight(9487, OutSideData.ControllerType.Support, partners[0], partners[1], partners[2]);
		Hero hero = ActorManager.instance.GetUseHero();
		UltButtonActive button = BattleView.instance.skillUI.skillButton[0];
		SkillData skill = hero.model.skillDatas[0];
		Assert.True(hero.GetSp() < skill.spCost);
		Assert.Empty(button.GetComponentsInChildren<UIButton>());

		Assert.True(game.RunUntil(() => button.GetComponentsInChildren<UIButton>().Length > 0, 3000));
		Assert.True(hero.GetSp() >= skill.spCost);
		float sp = hero.GetSp();
		EventDelegate.Execute(button.GetComponentInChildren<UIButton>().onClick);
		Assert.Equal(sp - skill.spCost, hero.GetSp());
		Assert.Equal(skill.name, BattleView.instance.skillUI.skillNameText.text);
		Actor foe = hero.GetAttackTarget();
		float hp = foe.model.attributes.hp.value;
		Assert.True(game.RunUntil(() => foe.model.attributes.hp.value < hp, 60));
		Assert.Equal((int)Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID.UltState, hero.GetCurrentStateId());
		// The blow is the skill effect's weapon's, whose attack rate (the damage formula's) is the skill's percent.
		Weapon blow = Assets.Scripts.Battle.View.Effect.EffectManager.Instance.GetComponentsInChildren<Weapon>().Single(x => x.GetHolder() == hero);
		Assert.Equal(Weapon.WeaponType.SkillWeapon, foe.doHurt.lastWeaponType);
		Assert.Equal(skill.percentValue / 100f, blow.GetAtkRate());
		// The formula's blows before its hit, crit and ±10% spread (attack × rate − defence): a normal one's is above the
		// floor and the skill's above it; the HP the skill took is within the skill's (a miss halves, a crit adds half), or
		// all that a foe with less left had.
		float atk = hero.model.attributes.physicalAtk.value, def = foe.model.attributes.physicalDef.value;
		float skilled = atk * blow.GetAtkRate() - def;
		Assert.True(Formula.GetInitialDamageMin() < atk - def && atk - def < skilled);
		Assert.InRange(hp - foe.model.attributes.hp.value, System.Math.Min(hp, skilled * 0.45f - 1), skilled * 1.65f + 1);
		// A crit's hit shows the hero's second hit effect; a hero with only one shows that one.
		Assets.Scripts.Battle.View.Effect.EffectView effects = hero.GetActorView().GetEffectView();
		Assert.Equal(effects.hitEffect[1].name, effects.GetHitAssetId(true));
		effects.hitEffect = effects.hitEffect.Take(1).ToArray();
		Assert.Equal(effects.hitEffect[0].name, effects.GetHitAssetId(true));
	}

	// A fever as a player starts it (story stage 9487, by hand): the joystick's attack button, tapped once the round's
	// foes are on the stage, fills the hero's gauge; its fever button held starts the fever, and while the gauge drains
	// the ball's thrown weapon takes the HP of the foes it reaches; let go, the fever ends.
	[Fact]
	public void AFeverStartedByTheFeverButtonHurtsTheFoesItsBallReaches()
	{
		Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
		Fight(9487, OutSideData.ControllerType.Joystick, partners[0], partners[1], partners[2]);
		Hero hero = ActorManager.instance.GetUseHero();
		Transform joystick = Assets.Scripts.Battle.View.Gesture.JoysticView.instance.transform;
		ETCButton attack = joystick.Find("Attack").GetComponent<ETCButton>(), fever = joystick.Find("Fever").GetComponent<ETCButton>();
		int frames = 0;
		Assert.True(game.RunUntil(() =>
		{
			if (++frames % 20 == 0 && ActorManager.instance.GetInStageEnemyList().Any())
			{
				attack.Press();
			}
			return hero.GetModel().CanFever();
		}, 6000));
		// Held: pressed each frame (as the touch screen raises it) till the hero's fever starts.
		Assert.True(game.RunUntil(() => { fever.Press(); return hero.IsFever(); }, 300));
		Dictionary<Actor, float> hp = ActorManager.instance.GetEnemyList().ToDictionary(x => x, x => x.model.attributes.hp.value);
		Assert.True(game.RunUntil(() => hp.Keys.Any(x => x.model.attributes.hp.value < hp[x] && x.doHurt.lastWeaponType == Weapon.WeaponType.ThrownWeapon), 600));
		Assert.True(hero.GetModel().GetFeverRate() < 1);
		fever.Release();
		Assert.True(game.RunUntil(() => !hero.IsFever(), 300));
	}

	// A battle's loading (ViewManager's battle type, LoadingAnimation) shows a battle tip (TipsData, loadingType 2), its
	// pictures hidden as the tip has none.
	[Fact]
	public void ABattlesLoadingShowsABattleTip()
	{
		MissionService missions = (MissionService)TeldatiaModuleManager.dataModule.missionService;
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		Assert.True(game.RunUntil(() => ViewManager.Inst.CurrentView is MissionCountryView map && map.IsCurrentChildView(map), 3000));
		// The map's start may run again as its country's data come, opening and closing the loading: it settles first.
		EngineLoop.RunFrames(60);
		missions.SaveBattleDetail(BattleType.None, false);
		Packet.Partner[] team = TeldatiaModuleManager.dataModule.partnerService.partners.Take(3).ToArray();
		TeldatiaModuleManager.dataModule.teamService.team = team;
		missions.ChangeViewToBattle(TeldatiaModuleManager.dataModule.LoadSourceData<MissionData>().First(x => x.id == 9487), team.Select(x => x.id).ToList(), 0);
		LoadingCgController loading = null;
		Assert.True(game.RunUntil(() => (loading = Object.FindObjectOfType<LoadingCgController>()) != null));
		Assert.Contains(loading.GetComponentInChildren<UILabel>().text, new[] { "戰鬥中點擊模式按鈕可切換為自動戰鬥。", "必殺技按鈕亮起時點擊，即可施放夥伴的必殺技。" });
		Assert.Empty(loading.GetComponentsInChildren<UITexture>());
		Assert.True(game.RunUntil(() => BattleView.instance != null && ActorManager.instance != null && ActorManager.instance.GetUseHero() != null, 1200));
		// The loading ends with the battle's view shown (the next class's view change waits for it, as the player's taps do).
		game.RunUntil(() => ViewManager.Inst.CurrentView is View view && view.IsCurrentChildView(view));
	}
}
