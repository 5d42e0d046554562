// The start program: it does Unity's part and no more. It builds the three scenes, sets the
// scripts' fields from the deck file, delivers the typed mouse commands and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each deck line's field names, taken from its first column, paired with the Card built from
	/// that line; the scene 2 builder walks this list every time that scene loads.
	/// </summary>
	static readonly List<(string[] fields, Card card)> deck = new List<(string[], Card)> ();
	/// <summary>
	/// The object named by the last press, or null; move sends it OnMouseDrag, and release sends it
	/// OnMouseUp and then clears it.
	/// </summary>
	static GameObject pressed;

	public static void Main (string[] args)
	{
		Start (args.FirstOrDefault ());
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			Run (line);
			Console.WriteLine (Screen ());
		}
	}

	public static void Start (string deckFile)
	{
		// One card a line: fields|name|description|left|right|left effects|right effects.
		deck.Clear ();
		foreach (string line in File.ReadLines (deckFile ?? Path.Combine (AppContext.BaseDirectory, "Deck.txt")))
		{
			string[] p = line.Split ('|');
			// Lines with fewer than seven fields are skipped, and so is any line starting with #.
			if (p.Length < 7 || line.StartsWith ("#"))
				continue;
			// Left effects come first, then right: columns "-5 0 2 0" and "3 -1 0 0" give e =
			// -5,0,2,0,3,-1,0,0, so e[0] is left mental health and e[4] is right mental health.
			// Fewer than eight numbers throws IndexOutOfRangeException, and a non-number throws
			// FormatException.
			int[] e = (p[5] + " " + p[6]).Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray ();
			// The artwork and sound are named after the card, so that name is what Screen prints
			// wherever they are shown.
			deck.Add ((p[0].Split (','), new Card {
				name = p[1], description = p[2], description_gauche = p[3], description_droite = p[4],
				mentalHealth_gauche = e[0], oxygen_gauche = e[1], orientation_gauche = e[2], temperature_gauche = e[3],
				mentalHealth_droite = e[4], oxygen_droite = e[5], orientation_droite = e[6], temperature_droite = e[7],
				artwork = new Sprite { name = p[1] }, audioClip = new AudioClip { name = p[1] } }));
		}

		// The builders are only stored here; PlayerLoop.Frame runs one when it carries out a
		// requested load.
		PlayerLoop.scenes[0] = () => {
			Add<LevelChanger> ("LevelChanger");
			Text ("PressStart", "Cliquer pour commencer").gameObject.AddComponent<PressStart> ();
		};
		PlayerLoop.scenes[1] = () => {
			Add<LevelChanger> ("LevelChanger");
			Text ("Cinematic", "1918. Un pilote seul part pour le front. Cliquer pour voler.").gameObject.AddComponent<SwitchCinematic> ();
		};
		PlayerLoop.scenes[2] = () => {
			Add<LevelChanger> ("LevelChanger");
			Fill (Add<EffectsManager> ("Main"));
			Fill (Add<Ressources> ("Gauges"));
			Main main = Add<Main> ("card_1.0");
			main.transform.position = new Vector3 (0, -1.8f, 0);
			// Fill runs before the deck loop, so List<Card> fields already hold empty lists to
			// append to, while Card fields stay null until the deck sets them.
			Fill (main);
			foreach ((string[] fields, Card card) in deck)
				foreach (string name in fields)
				{
					// A name that is not a public field of Main leaves f null, and GetValue then
					// throws. List fields gain cards in file order; any other field takes the
					// card, and a later line replaces an earlier one.
					FieldInfo f = typeof (Main).GetField (name);
					if (f.GetValue (main) is List<Card> list)
						list.Add (card);
					else
						f.SetValue (main, card);
				}
			Add<SceneReferences> ("SceneReferences");
			Fill (Add<ScrollMap> ("Map"));
		};
		pressed = null;
		// LoadScene only records the index; the single frame carries out the load, builds scene 0
		// and runs Awake and Start.
		SceneManager.LoadScene (0);
		Frames (1);
	}

	static T Add<T> (string name) where T : Component, new() => new GameObject (name).AddComponent<T> ();

	static TextMeshPro Text (string name, string text)
	{
		TextMeshPro t = Add<TextMeshPro> (name);
		t.text = text;
		return t;
	}

	// Sets a script's empty public fields as the scene would: a placeholder object or asset each,
	// named after the field; indicators and effects start hidden.
	static void Fill (Component script)
	{
		foreach (FieldInfo f in script.GetType ().GetFields ().Where (f => f.GetValue (script) == null))
		{
			Type t = f.FieldType;
			// A field of type SpriteRenderer or GameObject gets a new object named after the
			// field; oxygen_Effect, for example, starts hidden.
			SpriteRenderer shown = t == typeof (SpriteRenderer) || t == typeof (GameObject) ? Add<SpriteRenderer> (f.Name) : null;
			if (shown != null)
			{
				shown.sprite = new Sprite { name = f.Name };
				shown.gameObject.SetActive (!f.Name.EndsWith ("Indicator") && !f.Name.EndsWith ("Effect"));
			}
			// The AudioSource goes on the script's own object. A field of any other type gets
			// shown, which is null in that case, so the field is left unset.
			object value = t == typeof (Sprite) ? new Sprite { name = f.Name }
				: t == typeof (List<Card>) ? new List<Card> ()
				: t == typeof (TextMeshPro) ? Add<TextMeshPro> (f.Name)
				: t == typeof (Slider) ? Add<Slider> (f.Name)
				: t == typeof (AudioSource) ? script.gameObject.AddComponent<AudioSource> ()
				: t == typeof (AnimationCurve) ? AnimationCurve.Linear (0, 0, 1, 1)
				: t == typeof (GameObject) ? shown.gameObject
				: (object) shown;
			if (value != null)
				f.SetValue (script, value);
		}
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count; i++)
			PlayerLoop.Frame ();
	}

	// press NAME, move DX DY, release: the mouse as Unity delivers it to the object under the pointer.
	public static void Run (string command)
	{
		// press sets pressed even when no object is found. "move 200 0" adds 20 pixels to
		// Input.mousePosition ten times, with one frame and one OnMouseDrag each time, and the
		// position carries over between commands.
		string[] w = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 2 && w[0] == "press")
		{
			pressed = GameObject.Find (w[1]);
			if (pressed == null)
				Console.WriteLine ("nothing called " + w[1]);
			else
				pressed.SendMessage ("OnMouseDown");
			Frames (1);
		}
		else if (w.Length == 3 && w[0] == "move" && int.TryParse (w[1], out int dx) && int.TryParse (w[2], out int dy))
			for (int i = 0; i < 10; i++)
			{
				Input.mousePosition += new Vector3 (dx, dy, 0) * 0.1f;
				if (pressed != null)
					pressed.SendMessage ("OnMouseDrag");
				Frames (1);
			}
		else if (w.Length == 1 && w[0] == "release")
		{
			if (pressed != null)
				pressed.SendMessage ("OnMouseUp");
			pressed = null;
			// Ninety frames of 1/60 s give the tweens started by the release 1.5 s to run.
			Frames (90);
		}
		else
			Console.WriteLine ("commands: press NAME, move DX DY, release");
	}

	public static string Screen ()
	{
		StringBuilder s = new StringBuilder ("scene " + PlayerLoop.scene + "\n");
		foreach (GameObject g in PlayerLoop.objects.Where (g => g.activeSelf))
		{
			Vector3 p = g.transform.position, k = g.transform.localScale;
			TextMeshPro text = g.GetComponent<TextMeshPro> ();
			Slider slider = g.GetComponent<Slider> ();
			SpriteRenderer renderer = g.GetComponent<SpriteRenderer> ();
			AudioSource audio = g.GetComponent<AudioSource> ();
			string line = (p == Vector3.zero ? "" : $"  at ({p.x:0.00}, {p.y:0.00})")
				+ (k == new Vector3 (1, 1, 1) ? "" : $"  scale ({k.x:0.00}, {k.y:0.00})")
				+ (text == null || string.IsNullOrEmpty (text.text) ? "" : $"  \"{text.text}\"")
				+ (slider == null ? "" : $"  {slider.value:0.#}")
				+ (renderer == null || renderer.sprite == null ? "" : $"  [{renderer.sprite.name}]")
				+ (audio == null || !audio.isPlaying ? "" : $"  playing {audio.clip.name}");
			// An object is printed only when something differs from the defaults and it has a
			// text, slider, sprite or audio component, so an object holding only a LevelChanger
			// never shows.
			if (line != "" && (text != null || slider != null || renderer != null || audio != null))
				s.AppendLine (g.name + line);
		}
		return s.ToString ();
	}
}
