using System.IO;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests : EngineTest
{
	MemorySlotsMenu slots;
	LoadGameElement slotA;
	DeleteSave yes;
	menuPane question;
	IntroHandler intro;

	// The slot pane of the main menu with its delete question, as the menu prefab holds them.
	GameMaster SlotScene()
	{
		SceneManager.SetBuildScenes(new[] { "Boot", "", "", "MainMenu", "WorldLevel" });
		GameMaster gm = MenuKit.GameMaster();
		SceneManager.Load(3);
		intro = MenuKit.Intro();
		slots = (MemorySlotsMenu)MenuKit.Pane("Slots", null, typeof(MemorySlotsMenu));
		slotA = MenuKit.Entry<LoadGameElement>(slots, "SlotA");
		slotA.mPane = slots;
		question = MenuKit.Pane("Question");
		yes = MenuKit.Entry<DeleteSave>(question, "Yes");
		yes.mPane = slots;
		slots.dSave = yes;
		slots.mQuestion = question;
		slots.question = new GameObject("QuestionText").AddComponent<GUIText>();
		MenuKit.Show(question);
		MenuKit.Show(slots);
		PlayerLoop.Step(1);
		slots.InputOn();
		return gm;
	}

	// A new slot is written on the local path and starts the intro; its progress is read back
	// into the label, then the slot is deleted through the prompt.
	[Fact]
	public void SlotIsSavedReadBackAndDeleted()
	{
		GameMaster gm = SlotScene();
		string file = Path.Combine(dataPath, "SlotA.dat");

		MenuKit.Press(KeyCode.Return);
		Assert.True(File.Exists(file));
		Assert.True(intro.comet.activeSelf);
		gm.gameSave.gameInfo[5].bComplete = true;
		gm.Save();
		slots.Load();
		Assert.Equal("1.5%", slotA.gText.text);

		MenuKit.Press(KeyCode.Delete);
		Assert.Equal("Delete SlotA?", slots.question.text);
		slots.InputOff();
		question.InputOn();
		MenuKit.Press(KeyCode.Return);
		Assert.False(File.Exists(file));
		Assert.Equal("SlotA", slotA.gText.text);
	}

	// An existing slot is loaded at its saved world position and the world map is asked for.
	[Fact]
	public void ExistingSlotLoadsAtSavedPosition()
	{
		var save = new GameData { name = "SlotA" };
		save.worldPos = new[] { 3f, 4f, 0f };
		new GameObject("Handler").AddComponent<GameDataHandler>().Save(save);
		GameMaster gm = SlotScene();

		MenuKit.Press(KeyCode.Return);
		Assert.Equal("SlotA", gm.memoryName);
		Assert.Equal(new Vector3(3f, 4f, 0f), gm.vWorldLevelPOS);
		Assert.Equal("WorldLevel", gm.GetLoadedLevel());
	}

	// Slot rules: Delete on an empty slot asks nothing; a slot pressed twice starts once.
	[Fact]
	public void EmptySlotAsksNoDeleteAndStartsOnce()
	{
		SlotScene();
		string file = Path.Combine(dataPath, "SlotA.dat");
		MenuKit.Press(KeyCode.Delete);
		Assert.Equal("", slots.question.text);
		Assert.False(question.menuAnim.GetBool("SwoopIn"));

		MenuKit.Press(KeyCode.Return);
		File.Delete(file);
		MenuKit.Press(KeyCode.Return);
		Assert.False(File.Exists(file));
	}

	// Save handler rules: a missing slot reads as a fresh save, a file holding another type is refused.
	[Fact]
	public void SaveHandlerDefaultsMissingSlotAndRefusesForeignData()
	{
		GameDataHandler handler = Make<GameDataHandler>("Handler");
		Assert.Equal(60, handler.Load("SlotC").gameInfo.Length);

		using (FileStream f = File.Create(Path.Combine(dataPath, "SlotC.dat")))
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(f, new PlayerConfig());
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => handler.Load("SlotC"));
	}

	// With Steam running, the user name shows on the main menu, a new slot goes to cloud
	// storage and is read back into the label; an achievement, the death count and the test
	// script's count are stored.
	[Fact]
	public void SteamShowsUserKeepsSlotInCloudAndStoresAchievement()
	{
		SteamManager.ResetStandIn();
		SteamManager.Initialized = true;
		try
		{
			GameMaster gm = SlotScene();
			Assert.Equal("Player", gm.activeUser.text);
			Assert.True(gm.activeUser.enabled);

			MenuKit.Press(KeyCode.Return);
			Assert.True(SteamRemoteStorage.FileExists("SlotA"));
			gm.Load("SlotA");
			Assert.Equal("SlotA", gm.gameSave.name);	// the cloud holds the new named slot
			gm.gameSave.gameInfo[5].bComplete = true;
			gm.Save();
			slots.Load();
			Assert.Equal("1.5%", slotA.gText.text);

			var top = new GameObject("Top");
			top.AddComponent<GlitchTop>();
			top.AddComponent<BoxCollider>();
			var player = new GameObject("Player");
			player.AddComponent<SphereCollider>();
			PlayerLoop.Trigger("OnTriggerEnter", top, player);
			SteamUserStats.GetAchievement("TheTop", out bool achieved);
			Assert.True(achieved);
			gm.KillPlayer();
			SteamUserStats.GetStat("Deaths", out int deaths);
			Assert.Equal(1, deaths);
			Make<SteamHandler>("SteamTest", h => h.bTest = true);
			PlayerLoop.Step(1);
			SteamUserStats.GetStat("Count", out int count);
			Assert.Equal(1, count);
		}
		finally
		{
			SteamManager.ResetStandIn();
		}
	}
}
