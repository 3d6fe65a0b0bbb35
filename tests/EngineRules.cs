/*
 * Listener records each OnGameReset as "reset:" plus its data, and LabelOverButton draws a button
 * with a label over it inside a group, setting clicked when the button fires. xUnit builds a new
 * EngineRules for every test, so the constructor's switch to the empty registered scene, followed
 * by one frame, starts each test from an empty scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// Records the notifications it observes.
	public class Listener : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		public void OnGameReset(Notification n) { heard.Add("reset:" + n.data); }
	}

	/// Draws a shadowed label over the button it belongs to, as the menus do.
	public class LabelOverButton : MonoBehaviour
	{
		public bool clicked;
		public void OnGUI()
		{
			GUI.BeginGroup(new Rect(300, 200, 240, 60));
			if (GUI.Button(new Rect(0, 0, 240, 56), "", new GUIStyle())) clicked = true;
			GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Start", 28, 240, null, TextAnchor.MiddleCenter, Color.white, Color.black, 2);
			GUI.EndGroup();
		}
	}

	/// The rules under the new own classes, run in this process's own engine (one test at a time).
	[Collection("engine")]
	public class EngineRules
	{
		public EngineRules()
		{
			Host.RegisterScene("Empty", () => { });
			Application.LoadLevel("Empty");
			Host.Frame();
		}

		[Fact]
		public void NotificationsReachLiveObserversOnlyAndOnce()
		{
			Listener kept = new GameObject("kept").AddComponent<Listener>();
			Listener gone = new GameObject("gone").AddComponent<Listener>();
			NotificationCenter.DefaultCenter().AddObserver(kept, "OnGameReset");
			// Registered twice, kept must still hear the post exactly once.
			NotificationCenter.DefaultCenter().AddObserver(kept, "OnGameReset");
			NotificationCenter.DefaultCenter().AddObserver(gone, "OnGameReset");
			Object.Destroy(gone.gameObject);
			// This frame lets the Destroy take effect before the post.
			Host.Frame();
			NotificationCenter.DefaultCenter().PostNotification(kept, "OnGameReset", 7);
			Assert.Equal(new[] { "reset:7" }, kept.heard);
			Assert.Empty(gone.heard);
		}

		[Fact]
		public void ClickOnALabelTextHitsItsButton()
		{
			LabelOverButton gui = new GameObject("gui").AddComponent<LabelOverButton>();
			Host.Frame();
			// ClickLabel must report that it clicked "Start"; the button's state is checked one
			// frame later.
			Assert.True(Host.ClickLabel("Start"));
			Host.Frame();
			Assert.True(gui.clicked);
		}

		[Fact]
		public void Md5IsLowerCaseHex()
		{
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Functions.Md5Sum("abc"));
		}

		[Fact]
		public void DecimalPlacesRound()
		{
			Assert.Equal(3.14f, Math.GetDecimalPlace(3.14159f, 2));
			// 2.65 to one place must give 2.7: rounding, not cutting off, which would give 2.6.
			Assert.Equal(2.7f, Math.GetDecimalPlace(2.65f, 1));
		}
	}
}
