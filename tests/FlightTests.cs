/*
 * Drives the game through the start program's press, move and release commands and checks the
 * scenes, gauges and cards that result. Flight restarts the program and clicks through the title
 * and cinematic to reach scene 2, returning the Main on the card object. Aim presets the gauges so
 * that a right swipe lands them on chosen values, Swipe drags the card, and Right combines the
 * two. Every test begins with Program.Start, so none relies on state left by another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the scenes that the start program builds, with its press, move and release.
public class FlightTests
{
	/// <summary>
	/// The expression body is evaluated on each access, so it always reads whatever
	/// SceneReferences.get returns at that moment, including after a scene reload.
	/// </summary>
	static Ressources Gauges => SceneReferences.get.ressources;

	static Main Flight ()
	{
		Program.Start (null);
		Program.Run ("press PressStart");
		Program.Run ("press Cinematic");
		return GameObject.Find ("card_1.0").GetComponent<Main> ();
	}

	// Sets the gauges so that the card's right answer leaves them at these values.
	static void Aim (Main m, float mentalHealth, float oxygen, float orientation, float temperature)
	{
		// Each gauge is set to the target minus the card's right-side value: with a target of 35
		// and mentalHealth_droite of 5 the gauge becomes 30, and the right answer (adding, as the
		// swipe test checks) brings it to 35.
		Gauges.mentalHealth = mentalHealth - m.card.mentalHealth_droite;
		Gauges.oxygen = oxygen - m.card.oxygen_droite;
		Gauges.orientation = orientation - m.card.orientation_droite;
		Gauges.temperature = temperature - m.card.temperature_droite;
	}

	static void Swipe (int dx)
	{
		// The card is found by name, which stays card_1.0 from card to card and across new
		// flights.
		Program.Run ("press card_1.0");
		Program.Run ("move " + dx + " 0");
		Program.Run ("release");
	}

	/// <summary>
	/// With the defaults every gauge ends at 35, the value the flight starts with.
	/// </summary>
	static void Right (Main m, float mentalHealth = 35, float oxygen = 35)
	{
		Aim (m, mentalHealth, oxygen, 35, 35);
		Swipe (100);
	}

	[Fact]
	public void TheTitleAndTheCinematicLeadToTheFlight ()
	{
		Program.Start (null);
		Assert.Equal (0, PlayerLoop.scene);
		Program.Run ("press PressStart");
		Assert.Equal (1, PlayerLoop.scene);
		Program.Run ("press Cinematic");
		Assert.Equal (2, PlayerLoop.scene);

		Main m = GameObject.Find ("card_1.0").GetComponent<Main> ();
		Assert.Equal (m.intro_Card.name, m.nameText.text);
		Assert.Equal (m.intro_Card.description, m.descriptionText.text);
		Assert.All (new[] { Gauges.mentalHealthSlider, Gauges.oxygenSlider, Gauges.orientationSlider, Gauges.temperatureSlider }, s => Assert.Equal (35, s.value));
	}

	[Fact]
	public void DraggingShowsTheAnswerAndIndicatorsUntilTheCardIsBackInTheMiddle ()
	{
		Main m = Flight ();
		// Known values make the indicators predictable: the right side changes the first three
		// gauges and the left only temperature.
		m.card = new Card { description_droite = "oui", description_gauche = "non", mentalHealth_droite = 5, oxygen_droite = -10, orientation_droite = 15, temperature_gauche = 3 };
		SpriteRenderer[] indicators = { m.mentalHealth_Indicator, m.oxygen_Indicator, m.orientation_Indicator, m.temperature_Indicator };

		Program.Run ("press card_1.0");
		Program.Run ("move 100 0");
		Assert.Equal ("oui", m.reponse.text);
		// The expected scales grow by 0.1 for every 5 points of change and ignore its sign, so 5,
		// -10 and 15 give 0.2, 0.3 and 0.4.
		Assert.Equal (new[] { 0.2f, 0.3f, 0.4f }, indicators.Take (3).Select (i => i.transform.localScale.x));
		Assert.Equal (new[] { true, true, true, false }, indicators.Select (i => i.gameObject.activeSelf));

		// This move cancels the first, bringing the card back to the middle, where neither answer
		// nor indicator shows.
		Program.Run ("move -100 0");
		Assert.Null (m.reponse.text);
		Assert.DoesNotContain (indicators, i => i.gameObject.activeSelf);

		Program.Run ("move -100 0");
		Assert.Equal ("non", m.reponse.text);
		Assert.Equal (new[] { false, false, false, true }, indicators.Select (i => i.gameObject.activeSelf));

		// Releasing in the middle answers nothing: the card settles at its rest position and all
		// four gauges stay at 35.
		Program.Run ("move 100 0");
		Program.Run ("release");
		Assert.Equal (0, m.transform.position.x, 2);
		Assert.Equal (-1.8f, m.transform.position.y, 2);
		Assert.Equal (new[] { 35f, 35, 35, 35 }, new[] { Gauges.mentalHealth, Gauges.oxygen, Gauges.orientation, Gauges.temperature });
	}

	[Fact]
	public void ASwipeAppliesThatSideAndDrawsTheNextCard ()
	{
		Main m = Flight ();
		Card intro = m.card;
		Swipe (100);
		Assert.Equal (new[] { 35f + intro.mentalHealth_droite, 35 + intro.oxygen_droite, 35 + intro.orientation_droite, 35 + intro.temperature_droite },
			new[] { Gauges.mentalHealthSlider.value, Gauges.oxygenSlider.value, Gauges.orientationSlider.value, Gauges.temperatureSlider.value });
		// The card drawn after the intro comes from startCards.
		Assert.Contains (m.card, m.startCards);
		Assert.Equal (m.card.name, m.nameText.text);
		Assert.Same (m.card.audioClip, m.audioSource.clip);
		Assert.True (m.audioSource.isPlaying);
		Assert.Equal (1, m.avanceeNiveau.value);

		Card played = m.card;
		float oxygen = Gauges.oxygen;
		Swipe (-100);
		// The oxygen before the swipe plus the played card's left value gives the expected slider
		// value.
		Assert.Equal (oxygen + played.oxygen_gauche, Gauges.oxygenSlider.value);
		Assert.Equal (2, m.avanceeNiveau.value);
	}

	[Fact]
	public void ConsequenceCardsFollowTheirTriggers ()
	{
		Main m = Flight ();
		m.card = m.cadran_Oxy1;
		Swipe (100);
		Assert.Same (m.csque1, m.card);

		m.card = m.bruitMl1;
		Swipe (100);
		Assert.Same (m.csque4, m.card);
		Swipe (100);
		Assert.Same (m.csque5, m.card);

		m.card = m.oriHigh2;
		Swipe (-100);
		Assert.Same (m.csque11, m.card);
		Swipe (-100);
		Assert.Same (m.patrouille3, m.card);

		m.card = m.cadran_Ori1;
		Swipe (-100);
		// The consequence may be drawn at once or queued, so the current card is appended before
		// searching.
		Assert.Contains (m.csque3, m.gameList.Append (m.card));
	}

	[Fact]
	public void LowAndHighGaugesAddTheirEventCardsOnce ()
	{
		Main m = Flight ();
		// Mental health at 70 and oxygen at 10 add four event cards; one is drawn straight away,
		// leaving the list three longer than startCards.
		Right (m, 70, 10);
		Assert.All (new[] { m.low_oxygen_t1, m.low_oxygen_t2, m.high_mentalHealth_t1, m.high_mentalHealth_t2 }, c => Assert.Contains (c, m.gameList.Append (m.card)));
		Assert.Equal (m.startCards.Count + 3, m.gameList.Count);

		// The same values again add nothing, so the list only loses the card that is drawn.
		Right (m, 70, 10);
		Assert.Equal (m.startCards.Count + 2, m.gameList.Count);
	}

	[Fact]
	public void AnEmptyGaugeLeavesItsBadEndWhichStartsANewFlight ()
	{
		Main m = Flight ();
		// Oxygen goes from 10 to -5 across two answers, reaching the oxygen bad end.
		Right (m, 35, 10);
		Right (m, 35, -5);
		Assert.Same (m.B_end_oxygen, m.card);
		Assert.Empty (m.gameList);

		// Answering the end card rebuilds the flight: a new Main with oxygen back at 35.
		Swipe (100);
		Main next = GameObject.Find ("card_1.0").GetComponent<Main> ();
		Assert.NotSame (m, next);
		Assert.Equal (35, Gauges.oxygen);
		Assert.Equal (next.intro_Card.name, next.nameText.text);
	}

	[Theory]
	[InlineData (20, 20, "G_end_mentalHealth")]
	[InlineData (40, 40, "G_end_normal")]
	public void AtCard21TheFlightEndsWell (float mentalHealth, float oxygen, string end)
	{
		Main m = Flight ();
		for (int i = 0; i < 21; i++)
			Right (m);
		// The last answer uses these gauge values to pick the good end by name, looked up by
		// reflection below.
		m.card = m.intro_Card;	// a card with no consequence, so that the end card is drawn now
		Right (m, mentalHealth, oxygen);
		Assert.Same (typeof (Main).GetField (end).GetValue (m), m.card);
	}

	[Fact]
	public void TheDeckChangesLookAfter7And14Cards ()
	{
		Main m = Flight ();
		// The intro counts as the first answer, so the deck changes on the eighth and the
		// fifteenth.
		for (int i = 0; i < 7; i++)
			Right (m);
		Assert.Same (m.dos_carte_1, m.paquetCarte.sprite);
		Right (m);
		Assert.Same (m.dos_carte_2, m.paquetCarte.sprite);
		Assert.Same (m.fond_Carte_2, m.fondCarte.sprite);
		for (int i = 0; i < 7; i++)
			Right (m);
		Assert.Same (m.dos_carte_3, m.paquetCarte.sprite);
		Assert.Same (m.enveloppe_3, m.enveloppe.GetComponent<SpriteRenderer> ().sprite);
	}

	[Fact]
	public void DraggingTheMapMovesItsCanvasWithinItsBounds ()
	{
		Flight ();
		Transform canvas = GameObject.Find ("canvas").transform;
		Program.Run ("press Map");
		Program.Run ("move 10 10");
		Assert.Equal (Vector3.zero, canvas.position);

		Program.Run ("move 490 -300");
		Program.Run ("move 0 0");
		Assert.InRange (canvas.position.x, 2, 2.95f);
		Assert.InRange (canvas.position.y, -0.29f, -0.2f);
	}

	[Fact]
	public void AGaugeEffectStaysWhileLowAndThreeCardsAfter ()
	{
		Main m = Flight ();
		EffectsManager effects = SceneReferences.get.effectsManager;
		bool AlertOnRelease (float oxygen)
		{
			Aim (m, 35, oxygen, 35, 35);
			Program.Run ("press card_1.0");
			Program.Run ("move 100 0");
			// OnMouseUp is sent directly instead of running release, so the alert can be read
			// before Program.Frames advances time.
			GameObject.Find ("card_1.0").SendMessage ("OnMouseUp");
			bool alert = effects.alert_Effect.activeSelf;
			Program.Frames (90);
			Assert.False (effects.alert_Effect.activeSelf);
			return alert;
		}

		Assert.True (AlertOnRelease (10));
		Assert.True (effects.oxygen_Effect.activeSelf);
		// A second answer that leaves oxygen low shows no alert, while the oxygen effect stays on.
		Assert.False (AlertOnRelease (10));
		Right (m);
		Right (m);
		Assert.True (effects.oxygen_Effect.activeSelf);
		// This is the third answer with oxygen back at 35, and the effect turns off.
		Right (m);
		Assert.False (effects.oxygen_Effect.activeSelf);
		Assert.False (effects.mentalHealth_Effect.activeSelf);
	}
}
