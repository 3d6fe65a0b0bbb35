/*
 * Runs the game's fight rules and its seldom-called public methods inside an in-process engine
 * host. Each test builds a scene through Scene, then steps frames with Host.Frame or Seconds, and
 * reads results from components, the screen dump or the log. Scene must come first, since it loads
 * the level the other objects live in. Seconds turns a time into frames at 60 per second. The
 * small MonoBehaviour subclasses act as probes: MessageLog collects notification texts,
 * HitRecorder keeps the last controller hit, CountingSensor counts sends, and AwakeCooldown marks
 * its meter awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// Keeps the game messages it observes.
	public class MessageLog : MonoBehaviour
	{
		/// <summary>
		/// Filled in arrival order, and the medal test compares it as a whole, so every message
		/// that arrives while it observes counts.
		/// </summary>
		public List<string> heard = new List<string>();
		/// <summary>
		/// The cast requires the notification data to be a string; any other payload throws
		/// InvalidCastException.
		/// </summary>
		public void ReceivedNotificationMessage(Notification n) { heard.Add((string)n.data); }
	}

	/// Keeps the last hit of its character controller.
	public class HitRecorder : MonoBehaviour
	{
		/// <summary>
		/// Each hit overwrites the last, so after a Move it holds only the final contact, and it is
		/// null before any hit.
		/// </summary>
		public ControllerColliderHit hit;
		public void OnControllerColliderHit(ControllerColliderHit hit) { this.hit = hit; }
	}

	/// A bump sensor that counts what it would send.
	public class CountingSensor : BumpSensor
	{
		public int sent;
		/// <summary>
		/// Counts in place of sending, so the sensor test can see how many contacts got past the
		/// wait.
		/// </summary>
		public override void SendMessageToReceiver(Collider other) { sent++; }
	}

	/// A cooldown meter that is awake, as its comment asks of a subclass.
	public class AwakeCooldown : CooldownManager
	{
		/// <summary>
		/// base.Awake runs before the flag is set, so the flag is not reset by it.
		/// </summary>
		public override void Awake() { base.Awake(); isAwaken = true; }
	}

	/// The fight rules and the public calls that nothing in the game calls, run in this process's own engine.
	[Collection("engine")]
	public class FightRules
	{
		/// Builds a scene with `build` (objects get Awake after it), loads it and runs one frame.
		static T Scene<T>(Func<T> build)
		{
			// The builder runs during the load, so its result comes back through this captured
			// variable.
			T made = default;
			Host.RegisterScene("FightRules", () => made = build());
			Application.LoadLevel("FightRules");
			// One frame after the load lets the new objects start before the caller reads them.
			Host.Frame();
			return made;
		}

		/// <summary>
		/// Rounds to whole frames at 60 per second: 3.2 s is 192 frames and 0.2 s is 12.
		/// </summary>
		static void Seconds(float seconds) { for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Host.Frame(); }

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			// Parenting puts the component under the given object, so GetComponentInChildren from
			// the parent (as the orb test does for Buff) finds it.
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// A target's element marker and an attacker whose fire controller has the damage modifier.
		static (ElementMarker, GameObject, Controller) Fight(float damageModifier)
		{
			return Scene(() =>
			{
				Transform mark = new GameObject("Mark").transform;
				ElementMarker marker = new GameObject("Target", typeof(NetworkView)).AddComponent<ElementMarker>();
				// The same mark fills all three element slots.
				marker.elementPrefab = new[] { mark, mark, mark };
				GameObject attacker = new GameObject("Attacker");
				// Four effect slots reach index 3, the slot DoubleDamage uses in the buff test.
				Child<Buff>(attacker, "Buff").effects = new Transform[4];
				Controller fire = Child<Controller>(attacker, "ControllerFire");
				fire.ownerObject = attacker;
				// One upgrade entry, whose damage modifier the orb test sees added to every roll.
				fire.skillUpgradeStats = new[] { new UpgradeStatModel { damageModifier = damageModifier } };
				return (marker, attacker, (Controller)fire);
			});
		}

		[Fact]
		public void FireBeatsWoodBeatsWaterBeatsFireAndLikeElementsDraw()
		{
			(ElementMarker marker, _, _) = Fight(0);
			// Rows are the attacker and columns the target, both ordered Fire, Water, Wood, the
			// order the loop gets by casting 0 to 2; for example, Fire against Wood reads Victory.
			string[] rows = { "Draw Defeat Victory", "Victory Draw Defeat", "Defeat Victory Draw" }; // attacker Fire, Water, Wood against Fire, Water, Wood
			for (int a = 0; a < 3; a++)
				for (int t = 0; t < 3; t++)
					Assert.Equal(rows[a].Split(' ')[t], marker.GetCombatResult((ElementTypes)a, (ElementTypes)t).ToString());
		}

		[Fact]
		public void OrbsReleasedAddTheDamageModifierThenDoubleForDoubleDamageAndSuddenDeath()
		{
			(ElementMarker marker, GameObject attacker, Controller fire) = Fight(1.5f);
			HashSet<int> Rolls()
			{
				HashSet<int> seen = new HashSet<int>();
				// Sixty draws gather every amount the random roll gives, so each sorted set must
				// equal the whole listed range.
				for (int i = 0; i < 60; i++) seen.Add(marker.GetOrbAmmount(ElementTypes.Fire, attacker, fire));
				return seen;
			}
			marker.SetCurrentElement(ElementTypes.Water);
			// Fire against Water is a defeat: rolls 1 to 5 plus 1.5 are cut down, 1 + 1.5 = 2.5 to
			// 2 and 5 + 1.5 = 6.5 to 6.
			Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Rolls().OrderBy(n => n));  // defeat 1..5, + 1.5 cut down
			marker.SetCurrentElement(ElementTypes.Wood);
			// Fire against Wood is a victory: 9 + 1.5 = 10.5 gives 10 and 10 + 1.5 = 11.5 gives
			// 11.
			Assert.Equal(new[] { 10, 11 }, Rolls().OrderBy(n => n));          // victory 9..10
			attacker.GetComponentInChildren<Buff>().AddBuff(PowerUpType.DoubleDamage);
			// DoubleDamage doubles the amount after the modifier, so 10 and 11 become 20 and 22.
			Assert.Equal(new[] { 20, 22 }, Rolls().OrderBy(n => n));
			NotificationCenter.DefaultCenter().PostNotification(null, "OnSuddenDeath");
			// Sudden death doubles again on top of the buff, giving 40 and 44.
			Assert.Equal(new[] { 40, 44 }, Rolls().OrderBy(n => n));
			NotificationCenter.DefaultCenter().PostNotification(null, "OnGameReset");
			// The reset drops the sudden-death doubling while the buff stays, so the amounts go
			// back to 20 and 22.
			Assert.Equal(new[] { 20, 22 }, Rolls().OrderBy(n => n));
		}

		[Fact]
		public void AnEffectLastsTheAttackersEffectTimeScaledByTheOutcomeWhenRewarded()
		{
			(ElementEffect effect, GameObject attacker) = Scene(() =>
			{
				GameObject a = new GameObject("Attacker");
				Controller fire = Child<ControllerFire>(a, "ControllerFire");
				fire.ownerObject = a;
				// An effect modifier of 4 is the base lifespan the outcome then scales.
				fire.skillUpgradeStats = new[] { new UpgradeStatModel { effectModifier = 4 } };
				ElementEffect e = new GameObject("Effect").AddComponent<ElementEffect>();
				e.effectReward = true;
				e.enabled = false;
				return (e, a);
			});
			float For(ElementResult result) { effect.Activate(result, attacker); return effect.lifeSpan; }
			// Each Activate overwrites lifeSpan: Victory doubles 4 to 8, Draw keeps 4 and Defeat
			// halves it to 2.
			Assert.Equal(new[] { 8f, 4f, 2f }, new[] { ElementResult.Victory, ElementResult.Draw, ElementResult.Defeat }.Select(For));
		}

		[Fact]
		public void EachLevelCostsMoreExperienceAndALevelUpGivesOneSkillPoint()
		{
			(PocoExperience experience, ElementHub hub) = Scene(() =>
			{
				ElementHub elementHub = new GameObject("ElementHub").AddComponent<ElementHub>();
				elementHub.enabled = false;
				PocoExperience pocoExperience = new GameObject("Experience", typeof(NetworkView)).AddComponent<PocoExperience>();
				pocoExperience.levelUpEffect = new GameObject("LevelUpEffect").transform;
				return (pocoExperience, elementHub);
			});
			// Experience needed to leave levels 1 to 4 is 24, 36, 56 and 84.
			Assert.Equal(new[] { 24, 36, 56, 84 }, new[] { 1, 2, 3, 4 }.Select(experience.GetExperienceRequiredToLevelUp));
			// 23 is one short of the 24 that level 1 needs, so the level and skill points do not
			// change.
			experience.GainExperience(23);
			Assert.Equal((1, 0), (experience.GetCurrentPocoLevel(), hub.GetCurrentSkillPoint()));
			experience.GainExperience(1);
			// The 24th point levels up, grants one skill point and leaves no experience over.
			Assert.Equal((2, 1, 0), (experience.GetCurrentPocoLevel(), hub.GetCurrentSkillPoint(), experience.GetExperienceForThisLevel()));
			// The level up instantiates exactly one copy of the level-up effect.
			Assert.Single(Host.All<GameObject>(), g => g.name == "LevelUpEffect(Clone)");
			// 36 clears level 2 and 56 clears level 3, leaving 10 toward level 4.
			experience.GainExperience(36 + 56 + 10); // two levels at once still give one point
			// The points rise only from 1 to 2 even though two levels were gained.
			Assert.Equal((4, 2, 10), (experience.GetCurrentPocoLevel(), hub.GetCurrentSkillPoint(), experience.GetExperienceForThisLevel()));
			NotificationCenter.DefaultCenter().PostNotification(null, "OnGameReset");
			// The reset returns level 1 with no experience; skill points are not checked here.
			Assert.Equal((1, 0), (experience.GetCurrentPocoLevel(), experience.GetExperienceForThisLevel()));
		}

		[Fact]
		public void ABuffLastsTenSecondsFromItsLastPickup()
		{
			Buff buff = Scene(() =>
			{
				Buff b = Child<Buff>(new GameObject("Player"), "Buff");
				// Only slot 3 holds a transform, the one DoubleDamage shows.
				b.effects = new[] { null, null, null, new GameObject("DoubleDamageBuff").transform };
				return b;
			});
			buff.AddBuff(PowerUpType.DoubleDamage);
			Seconds(6);
			// At 6 s the single effect child is still present.
			Assert.Single(buff.transform.Cast<Transform>());
			// A pickup at 6 s restarts the ten seconds, so the buff lasts until about 16 s, not
			// 10.
			buff.AddBuff(PowerUpType.DoubleDamage);
			Seconds(9.9f);
			Assert.Equal(PowerUpType.DoubleDamage, buff.GetCurrentPowerUpState());
			Seconds(0.2f);
			// At 16.1 s the buff has ended; at 15.9 s it had not.
			Assert.Equal(PowerUpType.Idle, buff.GetCurrentPowerUpState());
			// The buff's end also removes its effect child.
			Assert.Empty(buff.transform.Cast<Transform>());
		}

		[Fact]
		public void NotificationsStackAndTheSixthPushesTheOldestOut()
		{
			Scene(() =>
			{
				GameMessageViewer viewer = new GameObject("GameMessageViewer").AddComponent<GameMessageViewer>();
				viewer.notificationGuiSkin = ScriptableObject.CreateInstance<GUISkin>();
				viewer.warningGuiSkin = ScriptableObject.CreateInstance<GUISkin>();
				viewer.showNormalMessage = false;
				return viewer;
			});
			for (int i = 1; i <= 5; i++) NotificationCenter.DefaultCenter().PostNotification(null, "ReceivedNotificationMessage", "note " + i);
			Host.Frame();
			// Keeps the screen lines that show a note and cuts off any " a=" alpha suffix, so only
			// text and rectangle are compared.
			string[] Notes() => Host.Screen().Split('\n').Where(l => l.Contains("note")).Select(l => l.Substring(0, l.IndexOf(" a=") < 0 ? l.Length : l.IndexOf(" a="))).ToArray();
			// Slot i is drawn at y 125 + 25i with height 643 - 25i, so note 1 is at 150 with 618
			// and note 5 at 250 with 518.
			Assert.Equal(Enumerable.Range(1, 5).Select(i => "label [10," + (125 + 25 * i) + ",300," + (643 - 25 * i) + "] note " + i), Notes());
			// A sixth starts the oldest fading (one second); meanwhile the others move up one slot.
			NotificationCenter.DefaultCenter().PostNotification(null, "ReceivedNotificationMessage", "note 6");
			Seconds(1);
			// Fading note 1 is clamped at 150/618 while the others shift up one slot: note 2 goes
			// to 100 + 50 = 150 and note 6 to 250.
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }.Select(i => "label [10," + System.Math.Max(150, 100 + 25 * i) + ",300," + System.Math.Min(618, 668 - 25 * i) + "] note " + i), Notes());
			// One second into its fade, note 1's alpha reads between 0.0 and 0.3.
			Assert.Matches("note 1 a=0.[0-3]", Host.Screen());
			Seconds(0.5f);
			// Once its fade has finished, note 1 is gone and notes 2 to 6 fill y 150 to 250.
			Assert.Equal(new[] { 2, 3, 4, 5, 6 }.Select(i => "label [10," + (100 + 25 * i) + ",300," + (668 - 25 * i) + "] note " + i), Notes());
			Seconds(6);
			// Six seconds later no note is drawn.
			Assert.Empty(Notes());
		}

		[Fact]
		public void FireQuestMedalsStepFromBronzeToGoldWithAMessageEach()
		{
			(FireQuest quest, ControllerFire fire, MessageLog log) = Scene(() =>
			{
				new GameObject("GameMessageManager").AddComponent<GameMessageManager>();
				GameObject player = new GameObject("Hero");
				player.AddComponent<Player_CameraRelative>().playerName = "Hero";
				Controller controller = Child<ControllerFire>(player, "ControllerFire");
				controller.ownerObject = player;
				controller.skillUpgradeStats = new UpgradeStatModel[1];
				return (Child<FireQuest>(player, "Quest"), (ControllerFire)controller, new GameObject("Log").AddComponent<MessageLog>());
			});
			// The log observes only from here on, so it receives just the messages the quest
			// sends.
			NotificationCenter.DefaultCenter().AddObserver(log, "ReceivedNotificationMessage");
			// The first entry sets the counts for bronze, silver and gold to 5, 15 and 30, as the
			// status strings show.
			quest.Initialize(new GameObject("Medal", typeof(Medal)), new ArrayList { "5,15,30", "0,0,0", "false" });
			// The owner is the Hero object, whose player name appears in each medal message.
			quest.SetOwner(quest.transform.parent.gameObject);
			quest.StartQuest();
			Assert.Equal("Use Fire to Attack  ( Bronze ) : 0 / 5", quest.GetStatusInString());
			// 4 earns nothing, 5 bronze, 14 nothing, 15 silver and 30 gold; a frame after each
			// count lets the quest see it.
			foreach (int hits in new[] { 4, 5, 14, 15, 30 })
			{
				fire.SetAttackCount(hits);
				Host.Frame();
			}
			Assert.Equal(new[] { "Hero gains 1 Bronze", "Hero gains 1 Silver", "Hero gains 1 Gold" }, log.heard);
			Assert.Equal(MedalType.Gold, quest.GetObtainedMedal());
			Assert.Equal("Use Fire to Attack  ( Gold ) : 30 / 30 - Done", quest.GetStatusInString());
		}

		[Fact]
		public void MusicVolumeSetsTheSourceAndADisconnectCancelsAnInterruption()
		{
			SoundManager sound = Scene(() =>
			{
				SoundManager s = new GameObject("SoundManager").AddComponent<SoundManager>();
				// The clip named sudden is one of the five 30-second tracks, separate from the
				// 3-second sudden-death jingle.
				s.soundTracks = new[] { "menu", "map1", "map2", "map3", "sudden" }.Select(n => new AudioClip(n, 30)).ToArray();
				s.suddenDeathSoundTrack = new AudioClip("jingle", 3);
				s.source1 = new GameObject("Source1", typeof(AudioSource));
				s.source2 = new GameObject("Source2", typeof(AudioSource));
				return s;
			});
			sound.PlayMainMenuSong();
			sound.SetSoundVolumeRate(0.4f);
			// The rate is applied straight to the playing source's volume.
			Assert.Equal(0.4f, sound.source1.audio.volume);
			sound.PlaySuddenDeathSong();
			Host.Frame();
			// Disconnects while the sudden-death song is playing.
			sound.OnDisconnectedFromServer(NetworkDisconnection.LostConnection);
			// Clears the log so the check below sees only sounds from the next five seconds.
			Host.TakeLog();
			Seconds(5);
			Assert.DoesNotContain(Host.TakeLog(), l => l.StartsWith("sound "));
		}

		[Fact]
		public void SceneScriptsKeepTheirFlashingPulseTargetAndLevel()
		{
			(GameObject player, Marker marker, ObjectLabel label, CameraPivot_CameraRelative pivot) = Scene(() =>
			{
				// Clears the log so the exception check sees only this scene's output.
				Host.TakeLog();
				GameObject p = new GameObject("Player") { tag = "Player" };
				Child<InvulrableEffect>(p, "Model").gameObject.AddComponent<MeshRenderer>();
				new GameObject("Main Camera", typeof(Camera));
				CameraPivot_CameraRelative c = new GameObject("Pivot").AddComponent<CameraPivot_CameraRelative>();
				c.target = p.transform;
				// The loaded level is second in the list, showing that any entry matches.
				c.specialGameLevels = new[] { "Elsewhere", "FightRules" };
				c.rotationLimit = new Vector2(40, -20);
				Child<DepthOfField>(c.gameObject, "Camera");
				return (p, new GameObject("Marker").AddComponent<Marker>(), new GameObject("Label").AddComponent<ObjectLabel>(), c);
			});
			// ObjectLabel: a label with no target and no sign goes, without reading the target.
			Assert.DoesNotContain(Host.TakeLog(), l => l.StartsWith("exception"));
			// A destroyed Unity object compares as false, so this checks that the label removed
			// itself.
			Assert.False(label);
			// CameraPivot_CameraRelative: any level in the list gets the special angle and offset.
			Assert.Equal((new Vector3(0, 4, -1.5f), 35f, false), (pivot.offset, pivot.transform.localEulerAngles.x, pivot.GetComponentInChildren<DepthOfField>().enabled));
			// InvulrableEffect: a second teleport while flashing flashes its own full three seconds.
			player.BroadcastMessage("OnTeleporting", null, SendMessageOptions.DontRequireReceiver);
			// The second teleport comes 2 s after the first.
			Seconds(2);
			player.BroadcastMessage("OnTeleporting", null, SendMessageOptions.DontRequireReceiver);
			Seconds(3.5f);
			// Still InvuPlayer 5.5 s after the first teleport, later than the 5 s at which a flash
			// from the second teleport would end.
			Assert.Equal("InvuPlayer", player.tag);
			Seconds(0.7f);
			// Back to Player by 6.2 s.
			Assert.Equal("Player", player.tag);
			// Marker: x and z follow the target scale (1 to 1.2) while y stays flat.
			Assert.InRange(marker.transform.localScale.x, 0.95f, 1.25f);
			// The y scale stays at 0.1 whatever the pulse.
			Assert.Equal(0.1f, marker.transform.localScale.y);
		}

		[Fact]
		public void PublicCallsWithNoCallerWorkAsTheirCommentsSay()
		{
			(Bump bump, MovementController move, HitRecorder recorder, MovementManager spin, CountingSensor sensor) = Scene(() =>
			{
				// The wall stands at x 2, in the player's path along +x.
				new GameObject("Wall", typeof(BoxCollider)).transform.position = new Vector3(2, 0.5f, 0);
				GameObject player = new GameObject("Player", typeof(CharacterController), typeof(HitRecorder));
				MovementController m = Child<MovementController>(player, "Move");
				m.ownerObject = player;
				m.enabled = false;
				Bump b = Child<Bump>(player, "Bump");
				b.ownerObject = player;
				MovementManager manager = new GameObject("Spinner").AddComponent<MovementManager>();
				manager.ownerObject = manager.gameObject;
				CountingSensor s = Child<CountingSensor>(player, "Sensor");
				s.ownerObject = player;
				return (b, m, player.GetComponent<HitRecorder>(), manager, s);
			});

			// Bump.HitObject: the owner rebounds off the wall with 20% of its inertia, facing away from it.
			bump.ownerObject.GetComponent<CharacterController>().Move(new Vector3(3, 0, 0));
			move.SetInertiaForce(new Vector3(10, 0, 0));
			bump.HitObject(recorder.hit);
			// Inertia (10, 0, 0) is turned back and cut to 20%, giving (-2, 0, 0).
			Assert.True(Vector3.Distance(new Vector3(-2, 0, 0), move.GetInertiaForce()) < 0.01f);
			// A yaw of 270 faces -x, away from the wall.
			Assert.Equal(270, bump.ownerObject.transform.eulerAngles.y, 1);

			// BumpReceiver: hits by players make a combo, stored once 3.5 s pass without one.
			BumpReceiver receiver = new GameObject("Receiver").AddComponent<BumpReceiver>();
			Collider playerCollider = bump.ownerObject.GetComponent<Collider>();
			playerCollider.tag = "Player";
			receiver.AddCount(playerCollider);
			receiver.AddCount(playerCollider);
			// The rock is not tagged Player, so it adds no count.
			receiver.AddCount(new GameObject("Rock", typeof(BoxCollider)).GetComponent<Collider>());
			Seconds(3.6f);
			// 3.6 s passes the 3.5 s gap, so the combo of 2 is stored and the current combo resets
			// to 0.
			Assert.Equal((2, 0), (receiver.totalBumpCount, receiver.currentComboCount));
			Assert.Equal(new object[] { 2 }, receiver.comboCountHistory.ToArray());

			// BumpSensor: a contact is sent, then contacts wait until 0.75 s after the one that was sent.
			sensor.OnTriggerEnter(playerCollider);
			Seconds(0.5f);
			// At 0.5 s this contact is inside the 0.75 s wait, so it is not sent.
			sensor.OnTriggerEnter(playerCollider);
			Assert.Equal(1, sensor.sent);
			Seconds(0.5f);
			// At 1.0 s the wait has passed, so this contact is sent.
			sensor.OnTriggerEnter(playerCollider);
			Assert.Equal(2, sensor.sent);

			// Bumper: a controller that runs into a Player body pushes it by (x, 1, z) x pushPower, then not again
			// for a second; a Terrain hit starts no wait, and a hit from steeply above pushes nothing.
			CharacterController pusher = new GameObject("Pusher", typeof(CharacterController), typeof(Bumper)).GetComponent<CharacterController>();
			pusher.transform.position = new Vector3(0, 10, 0);
			new GameObject("Ground", typeof(BoxCollider)) { tag = "Terrain" }.transform.position = new Vector3(-1.2f, 10, 0);
			Rigidbody body = new GameObject("Body", typeof(BoxCollider), typeof(Rigidbody)) { tag = "Player" }.GetComponent<Rigidbody>();
			body.transform.position = new Vector3(1, 10, 0);
			body.useGravity = false;
			Vector3 Push(Vector3 motion) { pusher.Move(motion); Vector3 v = body.velocity; body.velocity = Vector3.zero; return v; }
			// Moving right into the body gives (1, 1, 0) times pushPower, which is (5, 5, 0) here.
			Assert.Equal(new Vector3(5, 5, 0), Push(Vector3.right));
			// Within the second after a push, nothing is pushed.
			Assert.Equal(Vector3.zero, Push(Vector3.right));
			Seconds(1.1f);
			// The move left hits the Terrain ground at x -1.2, which pushes nothing and starts no
			// wait.
			Assert.Equal(Vector3.zero, Push(Vector3.left));
			// With no wait started, the next push applies at once.
			Assert.Equal(new Vector3(5, 5, 0), Push(Vector3.right));
			Seconds(1.1f);
			pusher.transform.position = new Vector3(1, 11.6f, 0);
			// From 1.6 above the body and moving mostly down, the hit is steep and pushes nothing.
			Assert.Equal(Vector3.zero, Push(new Vector3(0.2f, -1, 0)));

			// MovementManager.StartRotating: the bumped object spins by force x spinPower degrees a frame, slowing to a stop.
			GameObject attacker = new GameObject("Attacker");
			attacker.transform.eulerAngles = new Vector3(0, 90, 0);
			spin.StartRotating(attacker, 2);
			// Force 2 gives a speed of 5.
			Assert.Equal(5, spin.GetRotationSpeed());
			Seconds(1);
			Assert.Equal(0, spin.GetRotationSpeed());
			// Each frame multiplies the speed by 0.9 while it stays above 0.1, so the turn is the
			// sum of 5 x 0.9^k for k from 1 to 38, which is 45(1 - 0.9^38).
			Assert.Equal(45 * (1 - Mathf.Pow(0.9f, 38)), spin.ownerObject.transform.eulerAngles.y, 0); // 5 x 0.9 + 5 x 0.81 + ... while above 0.1
			// An attacker 70 degrees to the right turns it one way, one 25 degrees to the left the other, also across 0.
			foreach ((float owner, float other, float speed) in new[] { (100f, 170f, -5f), (300f, 10f, -5f), (100f, 75f, 5f), (30f, 5f, 5f) })
			{
				spin.ownerObject.transform.eulerAngles = new Vector3(0, owner, 0);
				attacker.transform.eulerAngles = new Vector3(0, other, 0);
				spin.StartRotating(attacker, 2);
				Assert.Equal(speed, spin.GetRotationSpeed());
			}
			// Lets the last spin slow to a stop before the next check.
			Seconds(1);

			// CooldownManager: a reload in the perfect window ends the cooldown; one outside adds the penalty.
			CooldownManager cooldown = new GameObject("Cooldown").AddComponent<AwakeCooldown>();
			cooldown.Activate();
			Seconds(3.2f);
			cooldown.Reload();
			// A reload at 3.2 s is in the perfect window, so the cooldown finishes at once and
			// counts one active reload.
			Assert.Equal((CooldownManagerState.Finished, 1), (cooldown.GetCurrentState(), cooldown.GetActiveReloadCount()));
			cooldown.Activate();
			Seconds(1);
			cooldown.Reload();
			// A reload at 1 s is outside the window, so the cooldown time grows to 7 s.
			Assert.Equal((CooldownManagerState.PenaltyCooldown, 7f), (cooldown.GetCurrentState(), cooldown.GetCooldownTime()));
			Seconds(5.9f);
			Assert.Equal(CooldownManagerState.PenaltyCooldown, cooldown.GetCurrentState());
			Seconds(0.2f);
			// Time counts from Activate: 1 + 5.9 = 6.9 s is still under 7, while 1 + 6.1 = 7.1 is
			// past it.
			Assert.Equal(CooldownManagerState.Finished, cooldown.GetCurrentState());

			// FileSystem: one line per item, read back without line ends.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			FileSystem.WriteFile(file, new ArrayList { "a|1", "", "b;2" });
			// The empty item and the | and ; characters come back unchanged.
			Assert.Equal(new object[] { "a|1", "", "b;2" }, FileSystem.ReadFile(file).ToArray());
			File.Delete(file);

			// PlayerModel.CompareTo: most orbs first, ties by name.
			PlayerModel Model(string name, int orbs)
			{
				Wallet wallet = new GameObject(name).AddComponent<Wallet>();
				wallet.SetCurrentOrb(orbs);
				PlayerModel model = new PlayerModel();
				model.SetPlayerName(name);
				model.SetPlayerWallet(wallet);
				return model;
			}
			List<PlayerModel> models = new List<PlayerModel> { Model("b", 3), Model("c", 9), Model("a", 3) };
			models.Sort();
			// c with 9 orbs comes first; a and b tie at 3 and are ordered by name.
			Assert.Equal("c a b", string.Join(" ", models.Select(m => m.GetPlayerName())));
			// Comparing with anything that is not a model returns 0.
			Assert.Equal(0, models[0].CompareTo("not a model"));

			// AttackDataModel takes no name for an element.
			Assert.Throws<InvalidCastException>(() => new AttackDataModel("you", "me", "Wood", ElementResult.Draw));
		}
	}
}
