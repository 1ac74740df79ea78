using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Host.Start();
		// Prefs are cleared after the menu's first frame, so anything the menu stored during that
		// frame is gone as well.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		LevHandling.CounterOfHuman_TopWater = 0;
		// Axis values live in static engine state, so a stick set by an earlier test is reset
		// here; this runs no frame.
		Run("stick 0 0");
		// Redirected last, so the menu load above does not reach log.
		Console.SetOut(log);
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	/// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
	static void WaitFor(Func<bool> condition, float seconds = 20f)
	{
		// The condition is checked before each frame, so one that already holds runs none. The
		// default 20 seconds allows 1000 frames of 0.02 seconds.
		for (int i = 0; !condition(); i++) {
			Assert.True(i < seconds * 50, "timed out");
			Run("wait 0.02");
		}
	}

	/// <summary>Opens level LevNo as the level selection would, and plays on once its help has shown.</summary>
	static FishSimulator Play(int level, int lockedFrom)
	{
		// LevNo picks the level and LockedFrom is the first locked one; these are the keys the
		// level selection writes.
		PlayerPrefs.SetInt("LevNo", level);
		PlayerPrefs.SetInt("LockedFrom", lockedFrom);
		// 2.1 seconds is 105 frames, after which the help dialogue has shown (see
		// LevelStartKeepsOnlyTheChosenLevelAndShowsItsHelp); resuming sets the time scale back to
		// 1.
		Run("scene Gameplay_FlyingDolphin", "wait 2.1", "click UIHandler.ResumeButtonPressed");
		return Find<FishSimulator>();
	}

	/// <summary>Swims up to the level's attacker and lets it come to bite.</summary>
	static FishAttackAI MeetAttacker()
	{
		FishAttackAI attacker = Find<FishAttackAI>();
		Run("click FishSimulator.ForwardButtonDown");
		WaitFor(() => attacker.isInSite);
		Run("click FishSimulator.ForwardButtonUp");
		WaitFor(() => attacker.isAttacking);
		return attacker;
	}

	/// <summary>Presses the attack button until the prey dies, and returns the shark's health before the last press.</summary>
	static float Attack(FishAttackAI prey)
	{
		float health = 0f;
		// The shark's health is read before each press, so the value returned is the one from just
		// before the press that killed the prey. A prey at exactly 0 is still pressed again.
		for (int i = 0; prey.Currenthealth >= 0f; i++) {
			Assert.True(i < 1000, "the prey outlived the attacks");
			health = Find<FishSimulator>().CurrentHealth;
			Run("click FishSimulator.ManualAttackButtonPressed");
		}
		return health;
	}

	[Fact]
	public void PlayButtonOpensModeSelection()
	{
		// ModeSelection has no scene builder, so it opens empty, but its name is still recorded.
		Run("click MainMenuHandler.LoadAdsTestSceneWithLoadingScreen");
		Assert.Equal("ModeSelection", EngineHost.Scene);
	}

	[Fact]
	public void LevelSelectionSavesAnUnlockedPickAndPlaysIt()
	{
		Run("scene LevelSelectionScene");
		SelectionUI selection = Find<SelectionUI>();
		// With prefs empty, the selection stores 1, so only level 0 is unlocked.
		Assert.Equal(1, PlayerPrefs.GetInt("LockedFrom"));
		Assert.False(selection.LockedArr[0].activeSelf);
		Assert.True(selection.LockedArr[1].activeSelf);
		Run("click SelectionUI.LevButtonPressed 0");
		Assert.True(selection.PlayButton.activeSelf);
		Assert.False(selection.LockedText.activeSelf);
		// Set very low so the next assert shows that Play puts it back to 1.
		Time.timeScale = 0.0001f;
		Run("click SelectionUI.PlayButtonOnClick");
		Assert.Equal("Gameplay_FlyingDolphin", EngineHost.Scene);
		Assert.Equal(1f, Time.timeScale);
		Run("scene LevelSelectionScene", "click SelectionUI.BackButtonOnClick");
		Assert.Equal("ModeSelection", EngineHost.Scene);
	}

	[Fact]
	public void LockedLevelIsNotPicked()
	{
		// With LockedFrom 3, levels 0 to 2 are open: the click on 2 is saved and the click on 3 is
		// refused, so LevNo stays 2.
		PlayerPrefs.SetInt("LockedFrom", 3);
		Run("scene LevelSelectionScene", "click SelectionUI.LevButtonPressed 2", "click SelectionUI.LevButtonPressed 3");
		SelectionUI selection = Find<SelectionUI>();
		Assert.False(selection.LockedArr[2].activeSelf);
		Assert.True(selection.LockedArr[3].activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("LevNo"));
		Assert.False(selection.PlayButton.activeSelf);
		Assert.True(selection.LockedText.activeSelf);
	}

	[Fact]
	public void LevelStartKeepsOnlyTheChosenLevelAndShowsItsHelp()
	{
		PlayerPrefs.SetInt("LevNo", 3);
		PlayerPrefs.SetInt("LockedFrom", 4);
		Run("scene Gameplay_FlyingDolphin");
		GamePlayController game = Find<GamePlayController>();
		// Level 3 sits at x 300, and its start point is at the level's origin.
		Assert.Equal(300f, game.Player.transform.position.x, 3);
		Assert.True(game.LevelArr[3]);
		Assert.False(game.LevelArr[2]);
		Assert.Contains("Analytics event: Level3", log.ToString());
		Run("wait 2.1");
		Assert.True(game.HelpDialogue.activeSelf);
		Assert.Equal("Level 3: hunt down the attacking shark and eat it", game.HelpingText.text);
		// The help dialogue sets this very low time scale; Play's resume press sets it back to 1.
		Assert.Equal(0.0001f, Time.timeScale);
	}

	[Fact]
	public void SwimmingSpeedsUpBoostsAndSlowsToAStop()
	{
		FishSimulator shark = Play(0, 1);
		Animator animator = shark.GetComponent<Animator>();
		Rigidbody body = shark.GetComponent<Rigidbody>();
		// 1.5 seconds is 75 frames with the stick held right and the forward button held down.
		Run("stick 1 0", "click FishSimulator.ForwardButtonDown", "wait 1.5");
		Assert.Equal(5f, animator.GetFloat("Speed"));
		Assert.InRange(shark.transform.eulerAngles.y, 70f, 80f);
		Assert.True(body.useGravity && shark.GetComponent<Buoyancy>().Enabled);
		Assert.True(Vector3.Distance(body.velocity, new Vector3(0, 0, 0)) > 3f, "the thrust at the surface pushes the shark on");
		Run("click FishSimulator.ToggleBoost", "wait 1");
		// Boosting raises the speed by half, from 5 to 7.5.
		Assert.Equal(7.5f, animator.GetFloat("Speed"));
		Run("click FishSimulator.ForwardButtonUp", "wait 2");
		Assert.Equal(0f, animator.GetFloat("Speed"));
	}

	[Fact]
	public void ForwardWithTheNoseDownDivesAndWithTheNoseUpSurfaces()
	{
		FishSimulator shark = Play(0, 1);
		Rigidbody body = shark.GetComponent<Rigidbody>();
		Run("stick 0 -1", "click FishSimulator.ForwardButtonDown", "wait 1.5", "stick 0 0");
		Assert.False(body.useGravity || shark.GetComponent<Buoyancy>().Enabled);
		// Under water the velocity stays within 0.2 of five units a second along the shark's right
		// axis.
		Assert.True(Vector3.Distance(body.velocity, shark.transform.right * 5f) < 0.2f, "under water the shark swims along its right axis");
		WaitFor(() => shark.transform.position.y < -2f);
		Run("stick 0 1");
		WaitFor(() => body.useGravity);
		Assert.True(shark.GetComponent<Buoyancy>().Enabled);
		// The range around 0 covers WaterTop, which spans -0.5 to 0.5.
		Assert.InRange(shark.transform.position.y, -1f, 0.5f);
	}

	[Fact]
	public void TouchingTheAreaAboveTheWaterSurfacesWhateverTheInput()
	{
		FishSimulator shark = Play(0, 1);
		Rigidbody body = shark.GetComponent<Rigidbody>();
		Run("stick 0 -1", "click FishSimulator.ForwardButtonDown", "wait 1.5", "click FishSimulator.ForwardButtonUp", "wait 1.5");
		// At y 0.8 the shark's unit box overlaps both WaterTop (gap 0.8, reach 1) and WaterUp (gap
		// 4.7, reach 5.5). At y 3, below, it overlaps only WaterUp (gap 2.5).
		shark.transform.position = new Vector3(0, 0.8f, 0);
		Run("wait 0.02");
		Assert.False(body.useGravity);
		shark.transform.position = new Vector3(0, 3f, 0);
		Run("wait 0.02");
		Assert.True(body.useGravity);
	}

	[Fact]
	public void EmptyHealthBarFailsTheLevel()
	{
		FishSimulator shark = Play(0, 1);
		Run("wait 1");
		Assert.True(shark.CurrentHealth < 100f);
		// The bar's fill is the health on a scale of 0 to 1, so a health of 100 fills it.
		Assert.Equal(shark.CurrentHealth / 100f, Find<UnityEngine.UI.Image>().fillAmount);
		shark.CurrentHealth = 0.5f;
		Run("wait 4");
		// With health at 0.5 the fail dialogue has not shown after 4 seconds, but has shown within
		// the next 2.
		Assert.False(Find<UIHandler>().GameFailDialogue.activeSelf);
		Run("wait 2");
		Assert.True(Find<UIHandler>().GameFailDialogue.activeSelf);
		Assert.Equal(0.001f, Time.timeScale);
		// The fail ad is asked for exactly once, though frames keep running after the failure.
		Assert.Single(log.ToString().Split(Environment.NewLine), line => line == "Ad asked: game fail screen");
	}

	[Fact]
	public void AttackerChasesBitesAndGoesBackToItsPath()
	{
		FishSimulator shark = Play(0, 1);
		FishAttackAI attacker = Find<FishAttackAI>();
		Transform path = attacker.PathParent.transform;
		Run("click FishSimulator.ForwardButtonDown");
		WaitFor(() => attacker.isInSite);
		// Once it sees the shark, the attacker leaves its path and becomes a root object.
		Assert.Null(attacker.transform.parent);
		float pathAt = path.position.x;
		Run("click FishSimulator.ForwardButtonUp");
		WaitFor(() => attacker.isAttacking);
		// The path does not move while its attacker is away.
		Assert.Equal(pathAt, path.position.x);
		Assert.True(shark.ManualAttackButton.activeSelf);
		float health = shark.CurrentHealth;
		Run("wait 1.1");
		// 1.1 seconds of bites take between 1 and 1.2 health.
		Assert.InRange(health - shark.CurrentHealth, 1f, 1.2f);
		Run("click FishSimulator.ForwardButtonDown");
		WaitFor(() => !attacker.isAttacking);
		Assert.Equal(shark.transform, attacker.Follow.target);
		Assert.False(shark.ManualAttackButton.activeSelf);
		Run("click FishSimulator.ToggleBoost");
		WaitFor(() => !attacker.isInSite);
		Run("click FishSimulator.ForwardButtonUp");
		WaitFor(() => attacker.isFollowingTrack);
		Assert.Equal(path, attacker.transform.parent);
		Run("wait 1");
		// The path's splineMove has speed 1 from Host, so after 1 second it is one unit further
		// along x, checked to one decimal place.
		Assert.Equal(pathAt + 1f, path.position.x, 1);
	}

	[Fact]
	public void ShortlyAfterEachPressTheBittenPreyLosesTwentyAndThenIsEaten()
	{
		FishSimulator shark = Play(0, 1);
		FishAttackAI prey = MeetAttacker();
		Run("click FishSimulator.ManualAttackButtonPressed", "wait 0.9");
		// No damage 0.9 seconds after the press, but 20 is gone by 1.1 seconds, so the hit lands
		// between the two.
		Assert.Equal(100f, prey.Currenthealth);
		Run("wait 0.2");
		Assert.Equal(80f, prey.Currenthealth);
		// The shark's health is lowered first so that the gain from eating can be measured.
		shark.CurrentHealth = 50f;
		float health = Attack(prey);
		Assert.Equal(shark.MouthJoint.transform, prey.transform.parent);
		Assert.InRange(shark.CurrentHealth - health, 8.9f, 10f);
		Assert.True(GameObject.FindGameObjectWithTag("Blood"));
		Assert.True(shark.IsInvoking("DoneAttack"));
		Assert.False(prey.IsInvoking("ReducePlayerHealth"));
	}

	[Fact]
	public void KillsCountOnlyInTheCountingLevels()
	{
		foreach (int level in new[] { 1, 2 }) {
			// Reset for each level, since the count is static and outlives the scene load.
			LevHandling.CounterOfHuman_TopWater = 0;
			// LockedFrom 3 opens both level 1 and level 2.
			Play(level, 3);
			for (int hit = 0; hit < 6; hit++) Find<FishAttackAI>().ReduceHealth();
			Assert.Equal(level == 2 ? 1 : 0, LevHandling.CounterOfHuman_TopWater);
		}
	}

	[Fact]
	public void HeldPreyIsTheOneEatenWhileAnotherIsOfferedOrBites()
	{
		FishSimulator shark = Play(0, 1);
		FishAttackAI attacker = Find<FishAttackAI>();
		shark.transform.position = attacker.transform.position;
		// Two plain objects are offered in turn: the first is held and the second is not parented.
		GameObject held = new GameObject("Held"), second = new GameObject("Second");
		shark.EatPrey(held);
		shark.EatPrey(second);
		Assert.Equal(held, shark.AttackedPrey);
		Assert.Null(second.transform.parent);
		// The attacker starts at the shark's position, so it bites within 1 second (50 frames).
		WaitFor(() => attacker.isAttacking, 1f);
		Run("wait 2");
		Assert.False(held);
		Assert.True(attacker);
		Assert.Equal(attacker.gameObject, shark.AttackedPrey);
	}

	[Fact]
	public void SchoolSpeedsUpWhileThePlayerIsNear()
	{
		Play(0, 1);
		DistanceSpeed school = Find<DistanceSpeed>();
		Run("click FishSimulator.ForwardButtonDown");
		WaitFor(() => school.isNear);
		// Near the player the school's move speed, Animator Speed and Animation Motion speed are
		// all 3. Away from it the move speed is 1.5 and the Motion speed is 1.
		Assert.Equal(3f, school.Move.speed);
		Assert.Equal(3f, school.Fishes[0].GetComponent<Animator>().GetFloat("Speed"));
		Assert.Equal(3f, school.Fishes[1].GetComponent<Animation>()["Motion"].speed);
		WaitFor(() => !school.isNear);
		Assert.Equal(1.5f, school.Move.speed);
		Assert.Equal(1f, school.Fishes[2].GetComponent<Animation>()["Motion"].speed);
	}

	[Fact]
	public void EatingTheAttackerCompletesTheLevelAndUnlocksTheNext()
	{
		Play(1, 2);
		Attack(MeetAttacker());
		Run("wait 0.02");
		Assert.True(Find<UIHandler>().GameCompleteDialogue.activeSelf);
		// Completing level 1 with LockedFrom 2 unlocks up to 3.
		Assert.Equal(3, PlayerPrefs.GetInt("LockedFrom"));
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.Contains("Ad asked: game complete screen", log.ToString());
	}

	[Fact]
	public void CompletingAnOlderLevelUnlocksNothing()
	{
		Play(0, 3);
		Run("click UIHandler.GameComplete");
		// Level 0 lies below the LockedFrom of 3, which stays unchanged.
		Assert.Equal(3, PlayerPrefs.GetInt("LockedFrom"));
	}

	[Fact]
	public void InGameButtonsPauseHelpRestartGoHomeAndLevelUp()
	{
		Play(4, 5);
		UIHandler ui = Find<UIHandler>();
		Run("click UIHandler.PauseButtonPressed");
		Assert.True(ui.PauseScreenDialogue.activeSelf);
		Assert.Equal(0.001f, Time.timeScale);
		Run("click UIHandler.ResumeButtonPressed");
		Assert.False(ui.PauseScreenDialogue.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Run("click UIHandler.HelpDialogueInGamePlayButtonPressed");
		Assert.True(ui.HelpDialogue.activeSelf);
		Assert.Equal(0.0001f, Time.timeScale);
		foreach ((string button, string scene) in new[] { ("RestartButtonPressed", "Gameplay_FlyingDolphin"), ("LeveUpButtonPressed", "Gameplay_FlyingDolphin"),
			("HomeButtonPressed", "LevelSelectionScene"), ("RestartFreeModeButtonPressed", "FreeGameplay_FlyingDolphin"), ("HomeFreeModeButtonPressed", "ModeSelection") }) {
			// The level selection has no UIHandler, so after the home button a free-mode scene is
			// opened for the remaining buttons.
			if (!Find<UIHandler>()) Run("scene FreeGameplay_FlyingDolphin");
			// Set before each press so the assert shows that every button resets it to 0.
			LevHandling.CounterOfHuman_TopWater = 2;
			Run("click UIHandler." + button);
			Assert.Equal(scene, EngineHost.Scene);
			Assert.Equal(0, LevHandling.CounterOfHuman_TopWater);
		}
		// LevNo ends at 5, one above the level played.
		Assert.Equal(5, PlayerPrefs.GetInt("LevNo"));
	}

	[Fact]
	public void FreeModeLogsItsStart()
	{
		Run("scene FreeGameplay_FlyingDolphin");
		Assert.Contains("Analytics event: Free Mode Start", log.ToString());
		Assert.Null(Find<GamePlayController>());
	}
}
