/*
 * Checks the ship pool and a mouse press reaching a tap button in a scene built by hand. The
 * assembly attribute runs the tests one at a time, because they share the static player, input and
 * managers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests
{
	[Fact]
	public void PoolHandsOutFreesAndForceKillsItsFish()
	{
		Play.Start();
		Pool pool = MapManager.main.Ship; // as the battle areas take their ships
		for (int i = 0; i < pool.Size; i++)
		{
			// Each pooled fish is a Target whose destroy animation is its child. getNextFish hands
			// them out in index order until none are free.
			Target t = (Target)pool[i];
			Assert.Same(t.transform, t.DestroyAnim.transform.parent); // its own explosion
			Assert.Same(t, pool.getNextFish());
		}
		Assert.Null(pool.getNextFish());
		Play.Do("wait 0.1"); // Target.Start hooks the end of its destroy animation

		pool[0].Alive = false;
		// Setting Alive to false starts the explosion, and the slot is handed out again only after
		// the animation ends.
		Assert.Null(pool.getNextFish()); // still exploding
		Play.Do("wait 1");
		Assert.False(pool[0].Alive);
		Assert.Same(pool[0], pool.getNextFish());

		// One slot freed, or force-killed, by its index alone; a force-kill of all frees every fish, an exploding one too.
		pool.FreePool(2); // it explodes
		// FreePool lets slot 2 explode and deactivate, while ForceFreePool kills slot 3 at once,
		// leaving the other slots as they were.
		pool.ForceFreePool(3);
		Assert.False(((Target)pool[2]).gameObject.active || pool[3].Alive);
		Assert.True(pool[0].Alive && ((Target)pool[4]).gameObject.active);
		pool[1].Alive = false;
		pool.ForceFreePool();
		for (int i = 0; i < pool.Size; i++)
			Assert.False(pool[i].Alive);
	}

	[Fact]
	public void MousePressOnTapButtonReachesOnUIEvent()
	{
		// The scene is built without Play.Start. The empty clip arrays let the sound setup run
		// without any assets.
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
		// The culling mask takes only layer 8, the button's layer.
		core.GetComponent<FingerManager>().Culling = 1 << 8;
		UnityPlayer.LoadScene();
		UnityPlayer.Frame(1 / 60f);

		List<KeyValuePair<UIEvent, UIEventEvent>> got = new List<KeyValuePair<UIEvent, UIEventEvent>>();
		GameManager.main.OnUIEvent += (ev, type) => got.Add(new KeyValuePair<UIEvent, UIEventEvent>(ev, type));
		// The mouse sits over the button's center, so one frame with button 0 down gives a single
		// ButtonTapped.
		Input.mousePosition = Camera.main.WorldToScreenPoint(buttonGo.transform.position);
		Input.SetMouseButton(0, true);
		UnityPlayer.Frame(1 / 60f);

		Assert.Single(got);
		Assert.Same(button, got[0].Key);
		Assert.Equal(UIEventEvent.ButtonTapped, got[0].Value);
		Assert.Equal(104, got[0].Key.EventID);
	}
}
