using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests
{
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) UnityPlayer.Frame(1 / 60f);
	}

	[Fact]
	public void AnimatorFadeEndsAndDisablesTheSprite()
	{
		UnityPlayer.Reset(null);
		GameObject go = new GameObject("Sprite");
		NSprite sprite = go.AddComponent<NSprite>();
		Animator anim = go.AddComponent<Animator>();
		anim.TargetSprite = sprite;
		UnityPlayer.LoadScene();

		List<AnimatorEvent> events = new List<AnimatorEvent>();
		anim.FadeTo(0.25f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.DisableGameObject, (a, e) => events.Add(e)));
		Frames(40);

		Assert.Equal(0.25f, sprite.VertexColor.a, 4);
		Assert.False(go.active);
		Assert.Equal(new[] { AnimatorEvent.StartPlay, AnimatorEvent.EndPlay }, events);
	}

	[Fact]
	public void PoolHandsOutAndFreesItsFish()
	{
		UnityPlayer.Reset(null);
		// Target.Update reads Plain.main and Multiplayer.main; disabled, they only run Awake.
		GameObject game = new GameObject("Game");
		game.AddComponent<Plain>().enabled = false;
		game.AddComponent<Multiplayer>().enabled = false;

		GameObject prefab = new GameObject("Ship");
		prefab.active = false;
		Target target = prefab.AddComponent<Target>();
		target.Type = EnemyType.Ship;
		GameObject boom = new GameObject("Explosion");
		boom.transform.parent = prefab.transform;
		boom.active = false;
		ASprite explosion = boom.AddComponent<ASprite>();
		explosion.Animations = new[] { new AnimFrame { FPS = 30, PlayCount = 1, Frames = new Texture2D[3], FrameRect = new Rect[3], EndAction = AnimationEndAct.Disable } };
		explosion.Visible = false; // a free fish: Target inactive, its explosion hidden
		target.DestroyAnim = explosion;

		Pool pool = new GameObject("Pool").AddComponent<Pool>();
		pool.Prefab = prefab;
		pool.PrefabsPoolSize = 2;
		UnityPlayer.LoadScene();

		for (int i = 0; i < pool.Size; i++)
		{
			Target t = (Target)pool[i];
			Assert.NotSame(explosion, t.DestroyAnim);
			Assert.Same(t.transform, t.DestroyAnim.transform.parent);
		}
		Assert.Same(pool[0], pool.getNextFish());
		Assert.Same(pool[1], pool.getNextFish());
		Assert.Null(pool.getNextFish());
		UnityPlayer.Frame(1 / 60f); // Target.Start hooks the end of its destroy animation

		pool[0].Alive = false;
		Assert.Null(pool.getNextFish()); // still exploding
		Frames(10);
		Assert.False(pool[0].Alive);
		Assert.Same(pool[0], pool.getNextFish());
	}

	[Fact]
	public void MousePressOnTapButtonReachesOnUIEvent()
	{
		UnityPlayer.Reset(null);
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);

		GameObject core = new GameObject("Manager - Core");
		core.AddComponent<GameManager>();
		SoundManager sound = core.GetComponent<SoundManager>();
		sound.SFXSounds = new AudioClip[0];
		sound.MusicSounds = new AudioClip[0];

		GameObject buttonGo = new GameObject("Button");
		buttonGo.layer = 8;
		buttonGo.transform.position = new Vector3(30, 40, 0);
		TapButton button = buttonGo.AddComponent<TapButton>();
		button.EventID = 104;
		buttonGo.GetComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		core.GetComponent<FingerManager>().Culling = 1 << 8;
		UnityPlayer.LoadScene();
		UnityPlayer.Frame(1 / 60f);

		List<KeyValuePair<UIEvent, UIEventEvent>> got = new List<KeyValuePair<UIEvent, UIEventEvent>>();
		GameManager.main.OnUIEvent += (ev, type) => got.Add(new KeyValuePair<UIEvent, UIEventEvent>(ev, type));
		Input.mousePosition = Camera.main.WorldToScreenPoint(buttonGo.transform.position);
		Input.SetMouseButton(0, true);
		UnityPlayer.Frame(1 / 60f);

		Assert.Single(got);
		Assert.Same(button, got[0].Key);
		Assert.Equal(UIEventEvent.ButtonTapped, got[0].Value);
		Assert.Equal(104, got[0].Key.EventID);
	}
}
