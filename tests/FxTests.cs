using Fx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class FxTests
{
	// a private serialised field, as the scene held it
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
	}

	// Sounds as the scene holds it, with no clips: FxPlaySound plays through it.
	static void MakeSounds()
	{
		var go = new GameObject("Sounds");
		go.SetActive(false);
		Object.DontDestroyOnLoad(go);
		var sounds = go.AddComponent<Sounds>();
		Set(sounds, "audioClips", new AudioClip[0]);
		JsonUtility.FromJsonOverwrite("{\"groups\":[]}", sounds);
		go.SetActive(true);
	}

	[Fact]
	public void BombExplosionMovesWhileTheDelayRunsThenShrinks()
	{
		EngineHost.Reset();
		var bomb = new GameObject("Bomb").AddComponent<BombFx>();
		bomb.gr = new GameObject("gr").transform;
		bomb.gr.SetParent(bomb.transform, false);
		bomb.explosTime = 1f;
		EngineHost.Frame();

		bomb.Explosion();
		// isNext: the move and the 0.85 s delay run together; the shrink waits for the delay.
		EngineHost.Seconds(0.5f);
		Assert.InRange(bomb.gr.localPosition.x, 0.3f, 0.46f);
		Assert.Equal(1f, bomb.transform.localScale.x);
		EngineHost.Seconds(0.42f);
		Assert.InRange(bomb.transform.localScale.x, 0.01f, 0.99f);
		EngineHost.Seconds(0.1f);
		Assert.Equal(0f, bomb.transform.localScale.x);
		Assert.Equal(0.76f, bomb.gr.localPosition.x, 3);
	}

	[Fact]
	public void DoneEffectsEndsTheQueueAtOnce()
	{
		EngineHost.Reset();
		var go = new GameObject("Piece");
		var proc = FxManager.GetEffectProc(go);
		Assert.Same(proc, FxManager.GetEffectProc(go));
		bool done = false;
		var move = proc.AddEffect(new FxMoveTo(go, 1f));
		move.to = new Vector3(4f, 0f, 0f);
		proc.AddEffect(new Effect(null, 1f) { onComplete = () => done = true });
		proc.UpdateEffects(0f);
		EngineHost.Seconds(0.5f);
		Assert.InRange(go.transform.position.x, 1.9f, 2.1f);
		Assert.True(proc.haveFx);

		proc.DoneEffects();
		Assert.Equal(4f, go.transform.position.x);
		Assert.True(done);
		Assert.False(proc.haveFx);
	}

	// The persistent loading panel with its four sliding parts; "Tiny" is the scene it loads.
	static UILoadingPanel MakeLoadingPanel(out GameObject panel)
	{
		EngineHost.RegisterScene("Tiny", () => new GameObject("TinyRoot"));
		var root = new GameObject("LoadingPanel");
		root.SetActive(false);
		Object.DontDestroyOnLoad(root);
		panel = new GameObject("panel");
		panel.transform.SetParent(root.transform, false);
		foreach (var part in new[] { "right", "hint", "progress", "left" })
			new GameObject(part).transform.SetParent(panel.transform, false);
		var loading = root.AddComponent<UILoadingPanel>();
		Set(loading, "panel", panel);
		loading.OnStartLoadScene = new UnityEvent();
		root.SetActive(true);
		return loading;
	}

	[Fact]
	public void LoadingPanelSlidesInUnscaledLoadsTheSceneAndSlidesOut()
	{
		EngineHost.Reset();
		MakeSounds();
		GameObject panel;
		var loading = MakeLoadingPanel(out panel);
		bool started = false;
		loading.OnStartLoadScene.AddListener(() => started = true);

		loading.Load("Tiny");
		// The first step is applied at once: the panel is on and its right part off screen.
		Assert.True(panel.activeSelf);
		Assert.Equal(Screen.width * 1.5f, Effect.FindChild("right", panel.transform).position.x);

		// The slide-in runs on unscaled time, so it ends even with the game stopped.
		Time.timeScale = 0f;
		EngineHost.Seconds(0.25f);
		Assert.True(started);
		Assert.Equal(0f, Effect.FindChild("left", panel.transform).position.x);

		Time.timeScale = 1f;
		EngineHost.Seconds(2.5f);
		Assert.NotNull(GameObject.Find("TinyRoot"));
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void MusicFadesInOnPlayAndOutWhenALoadStarts()
	{
		EngineHost.Reset();
		MakeSounds();
		new GameObject("Params").AddComponent<Params>();
		GameObject panel;
		var loading = MakeLoadingPanel(out panel);
		var music = new GameObject("Music");
		var source = music.AddComponent<AudioSource>();
		music.SetActive(false);
		var playlist = music.AddComponent<AudioPlaylist>();
		JsonUtility.FromJsonOverwrite("{\"_clips\":[]}", playlist);
		music.SetActive(true);
		EngineHost.Frame();

		playlist.Play(AudioClip.Create("theme", 441000, 1, 44100, false), true);
		EngineHost.Seconds(0.5f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		EngineHost.Seconds(0.6f);
		Assert.Equal(1f, source.volume);

		// The fade-out starts once the panel has slid in (0.2 s) and lasts fadingSoundTimeFx (1 s).
		loading.Load("Tiny");
		EngineHost.Seconds(0.7f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		EngineHost.Seconds(0.55f);
		Assert.Equal(0f, source.volume);
	}

	[Fact]
	public void RewardFlyCountsTheCoinsLabelUpToTheBalance()
	{
		EngineHost.Reset();
		// GameSave's saves touch most of the persistent managers.
		Scenes.Persistent();
		GameSave.inst.AddPrem(20);
		int balance = GameSave.inst.numPrem;
		var go = new GameObject("PlayerPanel");
		go.SetActive(false);
		var panel = go.AddComponent<UIPlayerPanel>();
		JsonUtility.FromJsonOverwrite("{\"_visible\":true}", panel);
		var coins = new GameObject("Coins").transform;
		coins.SetParent(go.transform, false);
		coins.position = new Vector3(-4f, 8f, 0f);
		panel.moneyPlusBtn = new GameObject("Plus");
		panel.moneyPlusBtn.transform.SetParent(coins, false);
		new GameObject("icon").transform.SetParent(coins, false);
		panel.moneyText = new GameObject("Text").AddComponent<Text>();
		panel.moneyText.transform.SetParent(coins, false);
		go.SetActive(true);
		var reward = new GameObject("Reward").transform;
		reward.position = new Vector3(3f, -5f, 0f);

		// A 20-coin reward: the label shows the old balance, waits 1 s, then counts up over 1 s.
		panel.AddRewardFx(reward, 20, false);
		EngineHost.Frame();
		Assert.Equal((balance - 20).ToString(), panel.moneyText.text);
		EngineHost.Seconds(1.5f);
		Assert.InRange(int.Parse(panel.moneyText.text), balance - 15, balance - 5);
		EngineHost.Seconds(0.6f);
		Assert.Equal(balance.ToString(), panel.moneyText.text);
		// The flying copy has reached the coins and is gone.
		Assert.Equal(1, go.transform.childCount);
	}
}
