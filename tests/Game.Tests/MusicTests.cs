using UnityEngine;
using Xunit;

public class MusicTests : EngineTest
{
	static LevelMusic Music(string name, System.Action<LevelMusic> setup)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.tag = "Music";
		LevelMusic m = go.AddComponent<LevelMusic>();
		m.levelMusic = go.AddComponent<AudioSource>();
		m.levelMusic2 = go.AddComponent<AudioSource>();
		m.levelMusic2.volume = 0f;
		m.fadeRate = 1f;
		setup(m);
		go.SetActive(true);
		return m;
	}

	// World music fades in on load, a music zone crossfades to its track, death pauses it and
	// respawn plays it again; the zone's index kept in the save picks the world track next time.
	[Fact]
	public void MusicFadesCrossfadesPausesAndKeepsItsIndex()
	{
		GameMaster gm = MenuKit.GameMaster();
		var cave = new AudioClip();
		AudioClip[] tracks = { new AudioClip(), cave };
		LevelMusic music = Music("Music", m =>
		{
			m.bWorld = true;
			m.bPlayOnLoad = true;
			m.worldMusic = tracks;
		});
		PlayerLoop.Step(30);
		Assert.True(music.levelMusic.isPlaying);
		Assert.Equal(0.5f, music.levelMusic.volume, 3);

		SwitchMusic zone = Make<SwitchMusic>("Zone", z =>
		{
			z.lMusic = music;
			z.aClip = cave;
			z.musicIndex = 1;
			z.gameObject.AddComponent<BoxCollider>();
		});
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<SphereCollider>();
		PlayerLoop.Trigger("OnTriggerEnter", zone.gameObject, player);
		PlayerLoop.Step(40);
		Assert.Same(cave, music.levelMusic2.clip);
		Assert.Equal(0.5f, music.levelMusic2.volume, 3);
		Assert.False(music.levelMusic.isPlaying);

		gm.KillPlayer();
		Assert.False(music.levelMusic2.isPlaying);
		gm.ResumeSound();
		Assert.True(music.levelMusic2.isPlaying);

		gm.gameSave.name = "SlotA";
		gm.Save();
		gm.vWorldLevelPOS = Vector3.zero;
		gm.Load("SlotA");
		LevelMusic world = Music("World", m =>
		{
			m.bWorld = true;
			m.worldMusic = tracks;
		});
		PlayerLoop.Step(1);
		Assert.Same(cave, world.levelMusic.clip);
	}
	// A track change still crossfades after the player changes the music volume, and after
	// the music is stopped late in a crossfade.
	[Fact]
	public void TrackChangesAfterAVolumeChangeOrAStopMidCrossfade()
	{
		GameMaster gm = MenuKit.GameMaster();
		LevelMusic music = Music("Music", m => m.bPlayOnLoad = true);
		PlayerLoop.Step(30);
		gm.musicVol = 0.8f;
		gm.UpdateLevelMusic();	// as the music slider does on close
		AudioClip cave = new AudioClip(), boss = new AudioClip();
		music.FadeInTrack(cave);
		PlayerLoop.Step(23);
		Assert.Same(cave, music.levelMusic2.clip);
		Assert.True(music.levelMusic2.isPlaying && music.bFading);	// late in the crossfade

		music.Stop();
		music.FadeInTrack(boss);
		PlayerLoop.Step(40);
		Assert.Same(boss, music.levelMusic.clip);
		Assert.Equal(0.8f, music.levelMusic.volume, 3);
	}
}
