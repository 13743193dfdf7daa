// Stand-in for the Unity player itself (not Unity API): what the console player and the tests use
// to build scenes, feed keys and run frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static string ResourcesRoot = "Assets/Resources";  // where Resources.Load looks
		public static Action<string> LevelFiller;                  // fills a level: called by LoadLevel with the level name
		public static Action Rendered;                             // called where Unity renders a frame: after Update and coroutines, before OnGUI

		// frames run so far
		public static int FrameCount { get { return Engine.s_frame; } }

		// text drawn through GUI.* calls during the last frame
		public static List<string> GuiText { get { return GUI.s_text; } }

		// keys held from the next frame on
		public static void SetKeys(IEnumerable<KeyCode> held)
		{
			Input.SetHeld(held);
		}

		// runs fill with Awake deferred, then wakes the new objects (Awake of active components in creation order)
		public static void BuildScene(Action fill)
		{
			Engine.BuildScene(fill);
		}

		// one frame: Input frame state, Start, Update, coroutines, Rendered, OnGUI, destroy queue, then a pending Application.LoadLevel
		public static void RunFrame()
		{
			Engine.RunFrame();
		}

		// every live GameObject (active or not)
		public static IEnumerable<GameObject> AllObjects()
		{
			return new List<GameObject>(Engine.LiveObjects());
		}

		// destroy everything and clear all engine state (ResourcesRoot, LevelFiller and Rendered are kept)
		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			GUI.Reset();
			Application.Reset();
			Resources.Reset();
			Random.Reset();
			Screen.Reset();
		}
	}
}
