/*
 * Runs the engine-side libraries in the stubbed scene: pooled effects, the sound player, RTS data
 * lookup by hierarchy path, the tutorial tip card and a world-anchored window. Each test starts
 * with EngineLoop.Reset and builds its own GameObjects. It then advances time with
 * EngineLoop.Frame or RunFor and checks the state afterwards.
 */
using System;
using System.Collections.Generic;
using EffectSystem;
using RTS;
using SoundSystem;
using TaskManager;
using TutorialShip.UI;
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Button = UnityEngine.UI.Button;

/// <summary>
/// xUnit runs this collection apart from any other, because GameObject.Find and the static sound
/// and UI pools see one shared scene.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("Engine")]
public class EngineLibsTests
{
	/// <summary>
	/// Every UI object gets a RectTransform ahead of its other components. SetParent with false
	/// keeps the object's local position rather than its world one.
	/// </summary>
	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		var types = new List<Type> { typeof(RectTransform) };
		types.AddRange(components);
		var go = new GameObject(name, types.ToArray());
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static T UI<T>(string name, Transform parent) where T : Component => UI(name, parent, typeof(T)).GetComponent<T>();

	[Fact]
	public void PooledEffectPlaysItsPartsAndGoesBackToThePool()
	{
		EngineLoop.Reset();
		new GameObject("Audio").AddComponent<AudioController>().AudioItems = new[] { new AudioItem { Name = "boom" } };
		var smoke = new GameObject("Smoke");
		smoke.AddComponent<ParticleSystem>();
		var settings = new GameObject("FxHit").AddComponent<EffectCompoundSettings>();
		settings.lifeTime = 1f;
		settings.simpleData = new[] { new EffectSimpleSettings { prefab = new GameObject("Spark") } };
		settings.particleData = new[] { new EffectParticleSettings { prefab = smoke } };
		settings.audioData = new[] { new EffectAudioSettings { nameItemSound = "boom" } };
		settings.animsData = new EffectAnimationSettings[0];
		settings.animatorData = new EffectAnimatorSettings[0];
		var manager = new EffectManager(new IEffectSettings[] { settings });

		// The three inner effects come from one simple, one particle and one audio entry; the
		// empty animation arrays add none.
		var effect = Assert.IsType<CompoundEffect>(manager.CreateEffect(settings));
		Assert.Equal(3, effect.Effects.Count);
		effect.Execute(new Vector3(1, 2, 3), Quaternion.identity);
		EngineLoop.Frame();
		var spark = effect.Effects[0].Root;
		Assert.True(effect.IsPlaying && AudioController.IsPlaying("boom"));
		Assert.True(spark.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 2, 3), spark.position);

		// 1.1 s is past the 1 s lifeTime, so the effect stops, its spark is hidden and its sound
		// silent. Its root moves under PoolEffects, and the next CreateEffect for the same
		// settings hands back this same instance.
		EngineLoop.RunFor(1.1f);
		Assert.False(effect.IsPlaying || spark.gameObject.activeSelf || AudioController.IsPlaying("boom"));
		Assert.Same(GameObject.Find("PoolEffects").transform, effect.Root.parent);
		Assert.Same(effect, manager.CreateEffect(settings));
	}

	[Fact]
	public void SoundsPlayByNameAtAPointOrLaterStopAndSetVolumes()
	{
		EngineLoop.Reset();
		var controller = new GameObject("GameSounds");
		controller.AddComponent<AudioController>().AudioItems = new[] { new AudioItem { Name = "shot", Volume = 0.8f }, new AudioItem { Name = "menu_music", Volume = 0.3f } };
		var sounds = new SoundManager();
		var entity = sounds.GetSoundEntity();
		entity.Init(controller);
		Assert.Equal(1, GameObject.Find("MasterAudioControllers").transform.childCount);

		// Names match regardless of case, so "Shot" plays the item "shot". A stop shows by the
		// next frame.
		var shot = SoundPlayer.PlaySound("Shot", new Vector3(5, 0, 0));
		Assert.Equal(new Vector3(5, 0, 0), shot.transform.position);
		Assert.True(SoundPlayer.IsSoundPlaying("shot"));
		SoundPlayer.StopSound("shot");
		EngineLoop.Frame();
		Assert.False(SoundPlayer.IsSoundPlaying("shot"));

		// With a 0.5 s delay the source is still silent after one frame and plays once 0.6 s more
		// have run. Its volume is the item's 0.8.
		var delayed = SoundPlayer.PlaySound("shot", 0.5f);
		Assert.Equal(0.8f, delayed.volume);
		EngineLoop.Frame();
		Assert.False(delayed.primaryAudioSource.isPlaying);
		EngineLoop.RunFor(0.6f);
		Assert.True(delayed.primaryAudioSource.isPlaying);
		SoundPlayer.StopAll();

		// Setting the sounds volume to 0.25 leaves the music volume at menu_music's 0.3. Setting
		// the music volume writes it into the menu_music item.
		SoundPlayer.SoundsVolume = 0.25f;
		Assert.Equal((0.25f, 0.3f), (SoundPlayer.SoundsVolume, SoundPlayer.MusicVolume));
		SoundPlayer.MusicVolume = 0.6f;
		Assert.Equal(0.6f, AudioController.GetAudioItem("menu_music").Volume);
		Assert.True(SoundPlayer.IsSoundPlaying("menu_music"));
		entity.Destroy();
		sounds.Destroy();
	}

	[Fact]
	public void RtsDataItemsAreFoundByHierarchyPath()
	{
		EngineLoop.Reset();
		// The tree is RTS/Things/World, holding two data components, and RTS/Sound, holding one;
		// lookup paths start below RTS.
		var root = new GameObject("RTS");
		root.AddComponent<RtsManagerData>();
		var things = new GameObject("Things");
		things.transform.SetParent(root.transform);
		var world = new GameObject("World");
		world.transform.SetParent(things.transform);
		var gun = world.AddComponent<EntityDataRts>();
		var hud = world.AddComponent<UISettings>();
		var sound = new GameObject("Sound");
		sound.transform.SetParent(root.transform);
		var soundSettings = sound.AddComponent<SoundSettings>();

		var storage = new StorageRTS();
		Assert.Same(gun, RtsManagerData.Find<EntityDataRts>("Things/World"));
		Assert.Same(soundSettings, RtsManagerData.Find<SoundSettings>("Sound"));
		Assert.Null(RtsManagerData.Find<EntityDataRts>("Things/None"));
		// FindChilds counts both components on World, StorageRTS finds World by its bare name, and
		// all three components count as IRtsItem.
		Assert.Equal(2, RtsManagerData.FindChilds<EntityDataRts>("Things/World").Count);
		Assert.Same(hud, storage.LoadData<UISettings>("World"));
		Assert.Same(soundSettings, storage.Load<SoundSettings>("Sound"));
		Assert.Equal(3, RtsManagerData.FindAllOfTypes<IRtsItem>().Count);
	}

	[Fact]
	public void TutorialTipCardShowsLocalizedAndClosesOnNext()
	{
		EngineLoop.Reset();
		UI("Canvas", null, typeof(Canvas));
		var prefab = UI("Tutorial", null, typeof(TutorialSettings));
		var tip = UI<TipsNoteSettings>("Tip", prefab.transform);
		tip.imageQuest = UI<Image>("Image", tip.transform);
		tip.description = UI<Text>("Text", tip.transform);
		tip.next = UI<Button>("Next", tip.transform);
		tip.skip = UI<Button>("Skip", tip.transform);
		tip.use = UI<Button>("Use", tip.transform);
		tip.positionShowLeftTopAngle = UI<RectTransform>("LT", prefab.transform);
		tip.positionShowLeftDownAngle = UI<RectTransform>("LD", prefab.transform);
		tip.positionShowCenter = UI<RectTransform>("C", prefab.transform);
		tip.positionHide = UI<RectTransform>("H", prefab.transform);
		tip.positionShowCenter.localPosition = new Vector3(10, 20, 0);

		var form = new TutorialForm(prefab);
		// The card is looked up in the form's object, inactive children included, and starts
		// hidden.
		var card = form.gameObject.GetComponentInChildren<TipsNoteSettings>(true);
		Assert.False(card.gameObject.activeSelf);
		form.Show();
		bool next = false;
		// DrawTips runs as a coroutine inside a Task. After 1.1 s the card sits at
		// positionShowCenter with the key "Tip.Fire" as its text, Next visible and Skip hidden.
		var task = new Task(form.DrawTips(new TipData { description = "Tip.Fire", pointDraw = PlaceScreen.Center }, null, () => { next = true; form.CloseTips(); }, null));
		EngineLoop.RunFor(1.1f);
		Assert.True(card.gameObject.activeSelf && task.Running);
		Assert.Equal("Tip.Fire", card.description.text);
		Assert.True(Vector3.Distance(card.transform.position, card.positionShowCenter.position) < 0.01f);
		Assert.True(card.next.gameObject.activeSelf && !card.skip.gameObject.activeSelf);

		// Next's handler sets the flag and closes the tip; 1.1 s later the card is hidden and the
		// Task has finished.
		card.next.onClick.Invoke();
		EngineLoop.RunFor(1.1f);
		Assert.True(next && !card.gameObject.activeSelf && !task.Running);
		form.Hide();
		Assert.Equal(ScreenState.Hidden, form.State);
	}

	[Fact]
	public void WindowFormFollowsAWorldPointAndElementsRegisterByTag()
	{
		EngineLoop.Reset();
		// With scaleFactor 2 the position is halved. The window's anchoredPosition should equal
		// the screen point of (2, 0, 10) plus the offset (0, 1, 0), divided by 2.
		UI("Canvas", null, typeof(Canvas)).GetComponent<Canvas>().scaleFactor = 2;
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var prefab = UI("Window", null, typeof(WindowBinding));
		var binding = prefab.GetComponent<WindowBinding>();
		binding.label = UI<Text>("Label", prefab.transform);
		binding.buttonClose = UI<Button>("Close", prefab.transform);
		binding.offset = new Vector3(0, 1, 0);
		prefab.SetActive(false);

		var window = new WindowForm(prefab);
		window.Show(new Vector3(2, 0, 10));
		var rect = window.gameObject.GetComponent<RectTransform>();
		Assert.Equal(ScreenState.Shown, window.State);
		Assert.True(Vector2.Distance(rect.anchoredPosition, Camera.main.WorldToScreenPoint(new Vector3(2, 1, 10)) / 2f) < 0.01f);
		window.Binding.buttonClose.onClick.AddListener(window.Hide);
		window.Binding.buttonClose.onClick.Invoke();
		Assert.False(window.gameObject.activeSelf);

		// Elements are keyed by their tag: once registered, "attack" finds info, and after
		// Unregistry it gives null.
		var info = UI<ButtonInfo>("Attack", null);
		info.tag = "attack";
		UIElementsPool.Registry(info);
		Assert.Same(info, UIElementsPool.Get<ButtonInfo>("attack"));
		UIElementsPool.Unregistry(info);
		Assert.Null(UIElementsPool.Get<ButtonInfo>("attack"));
	}
}
