// Stand-in for Unity's player loop, which the engine runs: not Unity.
// It holds the scenes by build index and steps frames of Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static int scene = -1;
		internal static int toLoad = -1;

		// A scene load asked for is carried out here, as in Unity: the old scene is destroyed,
		// the new one built, then Awake and Start run on its MonoBehaviours. Then the tweens advance.
		public static void Frame ()
		{
			if (toLoad >= 0)
			{
				scene = toLoad;
				toLoad = -1;
				foreach (GameObject g in objects)
					g.Destroy ();
				objects.Clear ();
				scenes[scene] ();
				GameObject[] loaded = objects.ToArray ();
				foreach (GameObject g in loaded)
					g.SendMessage ("Awake");
				foreach (GameObject g in loaded)
					g.SendMessage ("Start");
			}
			DOTween.Update (Time.deltaTime);
		}
	}
}
