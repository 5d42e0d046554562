/*
 * Runs a swipe-card game on a single card object that the player drags left or right. While
 * dragging, the card follows the pointer, and indicators preview the chosen side's gauge changes.
 * On release, ApplyEffects applies those changes through SceneReferences.get.ressources, and may
 * queue or force consequence and end cards. AnimCarteValide then throws the card off screen; its
 * tween completion calls PickNextCard, which refills gameList in tiers according to nbCard and
 * draws the next card. The fields card, gameList, nbCard, nextProc and the flags
 * valide/droite/gauche carry state between the drag, release and pick steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using Klak.Math;

/// <summary>
/// Unity calls the OnMouse* handlers only when this GameObject has a collider, so that collider is
/// where the player's input arrives.
/// </summary>
public class Main : MonoBehaviour 
{
	

	/// <summary>
	/// x_cardCurve reshapes the card's horizontal drag offset on the right side only; y_cardCurve
	/// is not read in this class.
	/// </summary>
	[Header ("CURVES")]
	public	AnimationCurve	x_cardCurve;
	public	AnimationCurve	y_cardCurve;

	/// <summary>
	/// These thresholds are compared with nbCard in PickNextCard. Reaching procT2 appends tier2 and
	/// reaching procT3 appends tier3. At fin the pile is replaced by a single good-ending card.
	/// </summary>
	[Header ("Change when how many cards are out")]
	public	int				procT2 = 5;
	public	int				procT3 = 15;
	public	int				fin = 21;

	[Header ("Tiers Lists")]
	public List<Card> 		tier1;
	public List<Card>		tier2;
	public List<Card>		tier3;

	/// <summary>
	/// startCards seeds the pile on the first pick, and its Count also decides when the pile
	/// switches to tier1.
	/// </summary>
	public List<Card> 		startCards;
	/// <summary>
	/// gameList is the draw pile. Each drawn card is removed from it, and consequence, event and
	/// end cards are added to it at run time.
	/// </summary>
	[Header ("don't touch")]
	public List<Card>		gameList = new List<Card>();

	[Header ("Intro Card")] 
	public	Card			intro_Card;

	/// <summary>
	/// When any of these end cards is swiped, RetourMenu fades to scene index 2. The bad ends are
	/// queued when a gauge drops to 0 or below, and the good ends are chosen at nbCard == fin.
	/// </summary>
	[Header ("-End Cards-")] 

	[Header ("GOOD END")] 
	public	Card			G_end_mentalHealth;
	public	Card			G_end_oxygen;
	public	Card			G_end_temperature;
	public	Card			G_end_orientation;
	public	Card			G_end_normal;

	[Header ("BAD END")] 
	public	Card			B_end_mentalHealth;
	public	Card			B_end_oxygen;
	public	Card			B_end_temperature;
	public	Card			B_end_orientation;

	/// <summary>
	/// CheckGaugesValue adds each pair of these cards to the pile once, when its gauge first
	/// crosses 15 or 65.
	/// </summary>
	[Header ("-Event Cards-")]
	[Header ("GOOD Tier1")]
	public	Card			low_mentalHealth_t1;
	public	Card			low_oxygen_t1;
	public	Card			low_orientation_t1;
	public	Card			low_temperature_t1;

	[Header ("GOOD Tier2")]
	public	Card			low_mentalHealth_t2;
	public	Card			low_oxygen_t2;
	public	Card			low_orientation_t2;
	public	Card			low_temperature_t2;

	[Header ("BAD Tier1")]
	public	Card			high_mentalHealth_t1;
	public	Card			high_oxygen_t1;
	public	Card			high_orientation_t1;
	public	Card			high_temperature_t1;

	[Header ("BAD Tier2")]
	public	Card			high_mentalHealth_t2;
	public	Card			high_oxygen_t2;
	public	Card			high_orientation_t2;
	public	Card			high_temperature_t2;

	/// <summary>
	/// In ApplyEffects, swiping a trigger card on a given side either queues its consequence card
	/// into the pile or replaces card with it, so it is shown next.
	/// </summary>
	[Header ("--CONSEQUENCES TRIGGERS--")]
	public	Card			cadran_Oxy1;
	public	Card			csque1;
	public	Card			csque2;

	public	Card			cadran_Ori1;
	public	Card			csque3;

	public	Card			bruitMl1;
	public	Card			csque4;
	public	Card			csque5;
	public	Card			patrouille2;

	public	Card			tempLow1;
	public	Card			csque6;

	public	Card			oriLow1;
	public	Card			csque7;

	public	Card			oxiHigh1;
	public	Card			csque8;

	public	Card			sanHigh1;
	public	Card			csque9;

	public	Card			trouDr;
	public	Card			csque10;

	public	Card			oriHigh2;
	public	Card			csque11;
	public	Card			patrouille3;

	public	Card			cadran_def5;
	public	Card			csque13;

	public	Card			dca1;
	public	Card			csque14;

	public	Card			dca2;
	public	Card			bless1;


	[Header ("Display Card")] 
	public	Card			card;

	public	TextMeshPro		nameText;
	public	TextMeshPro		descriptionText;

	public	SpriteRenderer	artworkImage;
	public	TextMeshPro		reponse;

	public	Sprite			dosCarte;
	public	SpriteRenderer	paquetCarte;
	public	SpriteRenderer	paquetCarte_1;
	public	SpriteRenderer	paquetCarte_2;
	public	SpriteRenderer	fondCarte;
	public	GameObject		enveloppe;

	[Header ("Display Choice")] 
	public	Sprite			fond_Carte_1;
	public	Sprite			fond_Carte_2;
	public	Sprite			fond_Carte_3;
	public	Sprite			dos_carte_1;
	public	Sprite			dos_carte_2;
	public	Sprite			dos_carte_3;
	public	Sprite			enveloppe_1;
	public	Sprite			enveloppe_2;
	public	Sprite			enveloppe_3;

	[Header ("Indicators")]
	public	SpriteRenderer	mentalHealth_Indicator;
	public	SpriteRenderer	oxygen_Indicator;
	public	SpriteRenderer	orientation_Indicator;
	public	SpriteRenderer	temperature_Indicator;

	[Header ("Indicators Value")]
	public	float littleCircle = 0.05f;
	public	float middleCircle = 0.1f;
	public	float bigCircle = 0.2f;

	[Header ("Level Progresse Slider")] 
	public	Slider			avanceeNiveau;

	[Header ("Audio")] 
	public	AudioSource		audioSource;

	private	Vector2			currentTargetPosition;
	private	Vector2			rightTargetPosition;
	private	Vector2			leftTargetPosition;

	private	Vector3			currentTargetRotation;
	private	Vector3			rightTargetRotation;
	private	Vector3			leftTargetRotation;

	/// <summary>
	/// valide records that the drag went past the 60-pixel threshold on one side; droite or gauche
	/// records which side. All three return to false when the card comes back into the central
	/// band.
	/// </summary>
	private	bool			valide = false;

	/// <summary>
	/// These hold the smoothing state passed by ref to DTween.Step. They are zeroed before each
	/// snap back so that leftover motion does not carry into the next move.
	/// </summary>
	private	Vector3			tweenPosition = Vector3.zero;
	private	Vector4			tweenRotation = Vector4.zero;

	private	Vector2			posBase;
	private	Quaternion		rotBase;
	private	Vector3			mouse;
	private	Vector3			obj;

	/// <summary>
	/// pos is the screen position at the first drag frame. Vector3.zero marks it as unset, and
	/// OnMouseUp resets it to that.
	/// </summary>
	private	Vector3			pos = Vector3.zero;
	/// <summary>
	/// distance is the depth passed to ScreenToWorldPoint, so that screen points map onto a plane
	/// in front of the camera.
	/// </summary>
	private	float			distance = 10;

	private	bool			droite = false;
	private	bool			gauche = false;

	private	bool			bolStart = false;

	/// <summary>
	/// The bolStart/bolT1/bolT2/bolT3 flags select which list FillGameList appends; PickNextCard
	/// sets one of them right before each call.
	/// </summary>
	private	bool			bolT1 = false;
	/// <summary>
	/// The first_* flags make CheckGaugesValue add each gauge's event pair only once per game.
	/// </summary>
	private	bool			first_bad_mental = true;
	private	bool			first_bad_oxygen = true;
	private	bool			first_bad_temp = true;
	private	bool			first_bad_orient = true;

	private	bool			bolT2 = false;
	private	bool			first_good_mental = true;
	private	bool			first_good_oxygen = true;
	private	bool			first_good_temp = true;
	private	bool			first_good_orient = true;

	private	bool			bolT3 = false;

	/// <summary>
	/// When nextProc is set, ApplyEffects has already placed a consequence card in card, so the
	/// next PickNextCard shows it instead of drawing at random.
	/// </summary>
	private	bool			nextProc = false;
	/// <summary>
	/// nbCard counts the cards picked so far; PickNextCard increments it after each pick, so the
	/// intro card counts as 0.
	/// </summary>
	private	int				nbCard = 0;

	void Start ()
	{
		// posBase is the rest position that a card returns to on a cancelled drag and on each new
		// pick.
		posBase = transform.position;
		rotBase = transform.rotation;

		card = intro_Card;

		nameText.text = card.name;
		descriptionText.text = card.description;
		artworkImage.sprite = card.artwork;
		reponse.text = null;


		// These are the limits applied while dragging: x is held within ±2.9, and the tilt stays
		// within ±15.9 degrees.
		rightTargetPosition 	= new Vector2(2.9f, -1.8f);
		rightTargetRotation 	= new Vector3 (0.0f, 0.0f, -15.9f);

		leftTargetPosition 		= new Vector2(-2.90f, -1.8f);
		leftTargetRotation 		= new Vector3 (0.0f, 0.0f, 15.9f);

	}
		
	/// <summary>
	/// The branches are tested in order, so only the first raised flag is acted on. Only the tier1
	/// branch clears the pile first; the start, tier2 and tier3 branches append to whatever
	/// remains.
	/// </summary>
	public void FillGameList ()
	{ if (bolStart == true)
		{
			Debug.Log ("remplissage avec cartes depart");
			for (int i = 0; i < startCards.Count; i++) 
			{
				gameList.Add (startCards[i]);
			}

			bolStart = false;
		}
		else if (bolT1 == true)
		{
			Debug.Log ("remplissage T1, on vide les cartes de depart avant !");
			gameList.Clear ();
			for (int i = 0; i < tier1.Count; i++) 
			{
				gameList.Add (tier1[i]);
			}

			bolT1 = false;
		}
		else if (bolT2 == true)
		{
			Debug.Log ("remplissage T2");
			for (int i = 0; i < tier2.Count; i++) 
			{
				gameList.Add (tier2[i]);
			}

			bolT2 = false;
		}
		else if (bolT3)
		{
			Debug.Log ("remplissage T3");
			for (int i = 0; i < tier3.Count; i++) 
			{
				gameList.Add (tier3[i]);
			}
		}
	}

	public void OnMouseDown()
	{
		// The press position and the card position are stored together so that the drag moves the
		// card by the pointer's world-space offset, not to the pointer itself.
		mouse = Input.mousePosition;
		obj = transform.position;
	}

	public void OnMouseDrag()
	{

		Vector3 tempPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, distance);
			
		descriptionText.text = card.description;

		// The card position is the start position plus the world distance the pointer has moved
		// since the press. y is then capped at -1.8 so the card cannot rise above its rest height.
		currentTargetPosition = obj + Camera.main.ScreenToWorldPoint (tempPos) - Camera.main.ScreenToWorldPoint(mouse);
		currentTargetPosition.y = Mathf.Min(currentTargetPosition.y,-1.8f);
		// The tilt is proportional to the horizontal offset; for example, x = 2 gives -6 degrees.
		currentTargetRotation.z = -currentTargetPosition.x * 3;


		if (pos == Vector3.zero) {pos = Input.mousePosition;} 
		// Offsets within ±0.15 fall through to the reset branch, which forms a dead zone around
		// the centre.
		if (currentTargetPosition.x > 0.15f)
		{
			currentTargetPosition.x = Mathf.Min(currentTargetPosition.x,rightTargetPosition.x);
			currentTargetRotation.z = Mathf.Max(currentTargetRotation.z,rightTargetRotation.z);

			// After clamping, x is at most 2.9, so x * 0.344 is at most about 0.998. This
			// evaluates the curve over roughly 0 to 1 and then scales back to world units. The
			// left branch uses the clamped x without a curve.
			currentTargetPosition.x = x_cardCurve.Evaluate(currentTargetPosition.x*0.344f)/0.344f;
			transform.position = Klak.Math.DTween.Step(transform.position, currentTargetPosition, ref tweenPosition, 18.0f);
			transform.rotation = Klak.Math.DTween.Step(transform.rotation, Quaternion.Euler(currentTargetRotation), ref tweenRotation, 18.0f);

			// A choice counts only after the pointer has moved more than 60 pixels right of where
			// the drag started; before that, the card moves without registering a side.
			if (pos.x + 60 < tempPos.x)
			{
				reponse.text = card.description_droite;

				if (card.mentalHealth_droite != 0)
				{
					mentalHealth_Indicator.gameObject.SetActive (false);

					// Indicator size shows the magnitude of the change: |v| up to 5 gives 0.2, up
					// to 10 gives 0.3, and above 10 gives 0.4. For example, -8 gives 0.3. A gauge
					// with no change keeps its indicator as it was.
					if (Mathf.Abs(card.mentalHealth_droite) <= 5)
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.mentalHealth_droite) <= 10)
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					mentalHealth_Indicator.gameObject.SetActive (true);

				}

				if (card.oxygen_droite != 0)
				{
					oxygen_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.oxygen_droite) <= 5)
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.oxygen_droite) <= 10)
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					oxygen_Indicator.gameObject.SetActive (true);

				}

				if (card.orientation_droite != 0)
				{
					orientation_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.orientation_droite) <= 5)
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.orientation_droite) <= 10)
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					orientation_Indicator.gameObject.SetActive (true);
				}

				if (card.temperature_droite != 0)
				{
					temperature_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.temperature_droite) <= 5)
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.temperature_droite) <= 10)
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					temperature_Indicator.gameObject.SetActive (true);
				}

				// Once set, these flags stay set while the card remains on this side, even if the
				// pointer later moves back within 60 pixels; only the central band clears them.
				valide = true;
				droite = true;
			}
		}

		else if (currentTargetPosition.x < -0.15f)
		{
			currentTargetPosition.x = Mathf.Max(currentTargetPosition.x,leftTargetPosition.x);
			currentTargetRotation.z = Mathf.Min(currentTargetRotation.z,leftTargetRotation.z);

			transform.position = Klak.Math.DTween.Step(transform.position, currentTargetPosition, ref tweenPosition, 18.0f);
			transform.rotation = Klak.Math.DTween.Step(transform.rotation, Quaternion.Euler(currentTargetRotation), ref tweenRotation, 18.0f);

			if (pos.x - 60 > tempPos.x)
			{
				reponse.text = card.description_gauche;

				if (card.mentalHealth_gauche != 0)
				{
					mentalHealth_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.mentalHealth_gauche) <= 5)
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.mentalHealth_gauche) <= 10)
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						mentalHealth_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					mentalHealth_Indicator.gameObject.SetActive (true);

				}

				if (card.oxygen_gauche != 0)
				{
					oxygen_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.oxygen_gauche) <= 5)
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs (card.oxygen_gauche) <= 10)
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						oxygen_Indicator.transform.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
					}

					oxygen_Indicator.gameObject.SetActive (true);
				}

				if (card.orientation_gauche != 0)
				{
					orientation_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.orientation_gauche) <= 5)
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.orientation_gauche) <= 10)
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						orientation_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					orientation_Indicator.gameObject.SetActive (true);
				}

				if (card.temperature_gauche != 0)
				{
					temperature_Indicator.gameObject.SetActive (false);

					if (Mathf.Abs(card.temperature_gauche) <= 5)
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.2f,0.2f,0.2f);
					}
					else if (Mathf.Abs(card.temperature_gauche) <= 10)
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
					}
					else
					{
						temperature_Indicator.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					}

					temperature_Indicator.gameObject.SetActive (true);
				}

				valide = true;
				gauche = true;

			}
		}	
		else 
		{
			// In the central band the pending choice is cancelled, all previews are hidden, and
			// the card is pulled back to x = 0 with no tilt.
			valide = false;
			droite = false;
			gauche = false;

			Debug.Log ("RESET");
			reponse.text = null;
			mentalHealth_Indicator.gameObject.SetActive(false);
			oxygen_Indicator.gameObject.SetActive(false);
			orientation_Indicator.gameObject.SetActive(false);
			temperature_Indicator.gameObject.SetActive(false);

			currentTargetPosition.x = 0;

			transform.position = Klak.Math.DTween.Step(transform.position, currentTargetPosition, ref tweenPosition, 18.0f);
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}

	} 


	public void OnMouseUp()
	{
		// Zeroing pos makes the next drag record a fresh start point.
		mouse = Vector3.zero;
		pos = Vector3.zero;
		reponse.text = null;

		if (valide == false)
		{
			// On a cancelled drag, the card is snapped to posBase, and one smoothing step is then
			// taken toward x = 0.
			tweenPosition = Vector3.zero;
			tweenRotation = Vector3.zero;
			transform.position = posBase;

			currentTargetPosition.x = 0;

			transform.position = Klak.Math.DTween.Step(transform.position, currentTargetPosition, ref tweenPosition, 18.0f);
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}
		else
		{
			// ApplyEffects must run first, because it may replace card and edit gameList before
			// PickNextCard runs. UpdateCardAsset runs before the throw animation ends, so it still
			// sees the nbCard that PickNextCard has not yet incremented.
			ApplyEffects();
			AnimCarteValide();
			SceneReferences.get.effectsManager.DecrementeCompteurs ();
			SceneReferences.get.effectsManager.GaugesLow();
			UpdateCardAsset();

		}

	}

	/// <summary>
	/// This hides the previews and then applies the chosen side's four gauge deltas. It checks the
	/// current card against trigger cards, queueing consequences or replacing card with one, and
	/// finally queues a bad end if any gauge has reached 0 or below.
	/// </summary>
	public void ApplyEffects ()
	{
		mentalHealth_Indicator.gameObject.SetActive(false);
		oxygen_Indicator.gameObject.SetActive(false);
		orientation_Indicator.gameObject.SetActive(false);
		temperature_Indicator.gameObject.SetActive(false);

		if (droite == true)
		{
			SceneReferences.get.ressources.ChangeMentalHealth (card.mentalHealth_droite);
			SceneReferences.get.ressources.ChangeOxygen (card.oxygen_droite);
			SceneReferences.get.ressources.ChangeOrientation (card.orientation_droite);
			SceneReferences.get.ressources.ChangeTemperature (card.temperature_droite);

			SceneReferences.get.ressources.UpdateValue ();

			// These checks run in sequence on the possibly replaced card. For example, swiping
			// cadran_Oxy1 right sets card to csque1, and the csque1 check below then moves csque2
			// to the end of the pile.
			if (card.Equals(cadran_Oxy1))
			{
				card = csque1;
				nextProc = true;
			}
			// This chain forms a sequence: swiping bruitMl1 right shows csque4 next, and swiping
			// csque4 right then shows csque5.
			if (card.Equals (bruitMl1))
			{
				card = csque4;
				nextProc = true;
			}
			else if (card.Equals (patrouille2))
			{
				card = csque5;
				nextProc = true;
			}
			else if (card.Equals (csque4))
			{
				card = csque5;
				nextProc = true;
			}
			if (card.Equals(oxiHigh1))
			{
				gameList.Add(csque8);
			}
			if (card.Equals (trouDr))
			{
				card = csque10;
				nextProc = true;
			}
			if (card.Equals (cadran_def5))
			{
				card = csque13;
				nextProc = true;
			}

			if (card.Equals (csque1))
			{
				// Removing before adding means that if one copy of the card is already queued, it
				// is taken out and re-added, leaving a single copy at the end.
				gameList.Remove(csque2);
				gameList.Add(csque2);
			}
			if (card.Equals (sanHigh1))
			{
				gameList.Remove(csque9);
				gameList.Add(csque9);
			}

			RetourMenu ();
		}

		else if (gauche == true)
		{
			SceneReferences.get.ressources.ChangeMentalHealth (card.mentalHealth_gauche);
			SceneReferences.get.ressources.ChangeOxygen (card.oxygen_gauche);
			SceneReferences.get.ressources.ChangeOrientation (card.orientation_gauche);
			SceneReferences.get.ressources.ChangeTemperature (card.temperature_gauche);

			SceneReferences.get.ressources.UpdateValue ();

			if (card.Equals (cadran_Ori1))
			{
				gameList.Add (csque3);
			}
			if (card.Equals (tempLow1))
			{
				gameList.Add(csque6);
			}
			if (card.Equals (oriLow1))
			{
				gameList.Add (csque7);
			}
			// The left-side chain works the same way: swiping oriHigh2 left shows csque11, and
			// swiping csque11 left shows patrouille3.
			if (card.Equals (oriHigh2))
			{
				card = csque11;
				nextProc = true;
			}
			else if (card.Equals (csque11))
			{
				card = patrouille3;
				nextProc = true;
			}
			if (card.Equals(dca1))
			{
				card = csque14;
				nextProc = true;
			}
			if (card.Equals(dca2))
			{
				card = bless1;
				nextProc = true;
			}


			if (card.Equals (csque1))
			{
				gameList.Remove(csque2);
				gameList.Add(csque2);
			}
			if (card.Equals (sanHigh1))
			{
				gameList.Remove(csque9);
				gameList.Add(csque9);
			}
		}

		// Only the first gauge at or below 0 is checked, in the order mental, oxygen, temperature,
		// orientation. The pile is replaced by its bad end, and PickNextCard's gauge guard then
		// skips all refills. If nextProc is also set, the consequence card is shown first while
		// the end card waits in the pile.
		if (SceneReferences.get.ressources.mentalHealth <= 0)
		{
			gameList.Clear();
			gameList.Add (B_end_mentalHealth);
		}
		else if (SceneReferences.get.ressources.oxygen <= 0)
		{
			gameList.Clear();
			gameList.Add (B_end_oxygen);
		}
		else if (SceneReferences.get.ressources.temperature <= 0)
		{
			gameList.Clear();
			gameList.Add (B_end_temperature);
		}
		else if (SceneReferences.get.ressources.orientation <= 0)
		{
			gameList.Clear();
			gameList.Add (B_end_orientation);
		}


		RetourMenu ();
	}

	/// <summary>
	/// This runs when the throw tween completes. It resets the card's pose, refills the pile by
	/// phase while every gauge is above 0, adds any gauge event cards, and then shows either the
	/// forced consequence card or a random card taken from the pile.
	/// </summary>
	public void PickNextCard()
	{
		tweenPosition = Vector3.zero;
		tweenRotation = Vector3.zero;
		transform.position = posBase;

		currentTargetPosition.x = 0;

		transform.position = Klak.Math.DTween.Step(transform.position, currentTargetPosition, ref tweenPosition, 18.0f);
		transform.rotation = Quaternion.identity;

		if (SceneReferences.get.ressources.mentalHealth > 0 && SceneReferences.get.ressources.oxygen > 0 && SceneReferences.get.ressources.temperature > 0 && SceneReferences.get.ressources.orientation > 0)
		{
			Debug.Log ("nbCartes jouees = " + nbCard + " et nbCartes dans la liste = " + gameList.Count);
			// Trace with 4 start cards: on the first pick the pile is empty, so the start cards
			// are added and one is drawn, leaving 3. On the next pick, 3 is at most 4 - 1, so the
			// pile is cleared and filled with tier1, unless other cards were queued in between.
			if (nbCard < procT2)
			{
				
				if (gameList.Count == 0)
				{
					bolStart = true;
					FillGameList ();

				}
				else if (gameList.Count <= startCards.Count-1)
				{
					bolT1 = true;
					FillGameList ();
				}

			}

			else if (nbCard == procT2)
			{
				bolT2 = true;
				FillGameList ();
			}

			else if (nbCard == procT3)
			{
				bolT3 = true;
				FillGameList ();
			}
			else if (nbCard == fin)
			{
			
				// At fin, the first gauge at 25 or below picks its own ending, in the order
				// mental, oxygen, temperature, orientation; if none is that low, G_end_normal is
				// used.
				if (SceneReferences.get.ressources.mentalHealth <= 25)
				{
					gameList.Clear ();
					gameList.Add (G_end_mentalHealth);
				}
				else if (SceneReferences.get.ressources.oxygen <= 25)
				{
					gameList.Clear ();
					gameList.Add (G_end_oxygen);
				}
				else if (SceneReferences.get.ressources.temperature <= 25)
				{
					gameList.Clear ();
					gameList.Add (G_end_temperature);
				}
				else if (SceneReferences.get.ressources.orientation <= 25)
				{
					gameList.Clear ();
					gameList.Add (G_end_orientation);
				}
				else
				{
					gameList.Clear ();
					gameList.Add (G_end_normal);
				}
			}
		}



		// This runs before the draw so that newly added event cards can be drawn on this same
		// pick.
		CheckGaugesValue();

		if (nextProc == true)
		{
			nextProc = false;
		}
		else 
		{
			// Random.Range with ints excludes the maximum, so every index is valid. This step
			// requires the pile to hold at least one card.
			card = gameList [UnityEngine.Random.Range (0, gameList.Count)];
			gameList.Remove (card);
		}
		PlaySound ();
		SceneReferences.get.effectsManager.StopOneShotEffects ();
		AnimApparitionCarte ();

		nbCard++;
		// The progress slider moves by one each time a card is picked.
		avanceeNiveau.value++;
		
	}

	/// <summary>
	/// Gauges at or below 15 add the low_* pair, and gauges at or above 65 add the high_* pair.
	/// Each pair is added at most once per game because of the first_* flags, even if the gauge
	/// crosses the threshold again later.
	/// </summary>
	public void CheckGaugesValue ()
	{
		if (SceneReferences.get.ressources.mentalHealth <= 15 && first_bad_mental == true)
		{
			gameList.Add (low_mentalHealth_t1);
			gameList.Add (low_mentalHealth_t2);
			first_bad_mental = false;
		}
		if (SceneReferences.get.ressources.oxygen <= 15 && first_bad_oxygen == true)
		{
			gameList.Add (low_oxygen_t1);
			gameList.Add (low_oxygen_t2);
			first_bad_oxygen = false;
		}
		if (SceneReferences.get.ressources.temperature <= 15 && first_bad_temp == true)
		{
			gameList.Add (low_temperature_t1);
			gameList.Add (low_temperature_t2);
			first_bad_temp = false;
		}
		if (SceneReferences.get.ressources.orientation <= 15 && first_bad_orient == true)
		{
			gameList.Add (low_orientation_t1);
			gameList.Add (low_orientation_t2);
			first_bad_orient = false;
		}


		if (SceneReferences.get.ressources.mentalHealth >= 65 && first_good_mental == true)
		{
			gameList.Add (high_mentalHealth_t1);
			gameList.Add (high_mentalHealth_t2);
			first_good_mental = false;
		}
		if (SceneReferences.get.ressources.oxygen >= 65 && first_good_oxygen == true)
		{
			gameList.Add (high_oxygen_t1);
			gameList.Add (high_oxygen_t2);
			first_good_oxygen = false;
		}
		if (SceneReferences.get.ressources.temperature >= 65 && first_good_temp == true)
		{
			gameList.Add (high_temperature_t1);
			gameList.Add (high_temperature_t2);
			first_good_temp = false;
		}
		if (SceneReferences.get.ressources.orientation >= 65 && first_good_orient == true)
		{
			gameList.Add (high_orientation_t1);
			gameList.Add (high_orientation_t2);
			first_good_orient = false;
		}
	}

	/// <summary>
	/// RetourMenu runs on the card being swiped, so the game leaves for scene 2 only after an end
	/// card has been shown and swiped, not when it is drawn.
	/// </summary>
	public void RetourMenu()
	{
		if (card.Equals (B_end_mentalHealth))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (B_end_orientation))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (B_end_oxygen))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (B_end_temperature))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (G_end_mentalHealth))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (G_end_oxygen))
		{
			LevelChanger.current.FadeToLevel(2);
		}		
		if (card.Equals (G_end_orientation))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (G_end_temperature))
		{
			LevelChanger.current.FadeToLevel(2);
		}
		if (card.Equals (G_end_normal))
		{
			LevelChanger.current.FadeToLevel(2);
		}
	}

	private void AnimCarteValide ()
	{
		
		if (valide == true && droite == true)
		{
			// The card is thrown down and out toward the chosen side. PickNextCard is attached to
			// the 0.6-second rotation, the longer of the two tweens, so the next card appears
			// after both have finished.
			transform.DOMove(new Vector2(6.5f, -5.3f), 0.5f, false).SetEase(Ease.OutCubic);	

			transform.DORotate(new Vector3(0,0,-90), 0.6f, RotateMode.Fast).SetEase(Ease.OutCubic).OnComplete(PickNextCard);

		}
		else if (valide == true && gauche == true)
		{
			transform.DOMove(new Vector2(-6.5f,-5.3f), 0.5f, false).SetEase(Ease.OutCubic);	
			
			transform.DORotate(new Vector3(0,0,90), 0.6f, RotateMode.Fast).SetEase(Ease.OutCubic).OnComplete(PickNextCard);
		}
	}

	/// <summary>
	/// This shows the card back and plays the reveal. The card pulses to 1.3 scale and back over
	/// 0.6 seconds while its X scale squeezes to 0 and returns; ChangeInfo swaps in the new face at
	/// the 0.4-second point, when the card is edge-on.
	/// </summary>
	private void AnimApparitionCarte ()
	{
		nameText.text = null;
		descriptionText.text = null;
		artworkImage.sprite = dosCarte;
		
		transform.DOScale (new Vector2 (1.3f, 1.3f), 0.3f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.OutCubic);

		transform.DOScaleX (0, 0.2f).SetEase (Ease.OutCubic).SetDelay (0.2f).OnComplete (ChangeInfo);

		transform.DOScaleX (1, 0.2f).SetEase (Ease.OutCubic).SetDelay (0.4f);

		// The envelope squashes to zero height over 0.3 seconds and returns to 0.63 over the next
		// 0.3 seconds, in time with the card flip.
		enveloppe.transform.DOScale (new Vector2 (0.7f, 0.7f), 0.3f).SetLoops (2, LoopType.Yoyo).SetEase (Ease.OutCubic);

		enveloppe.transform.DOScaleY (0, 0.3f).SetEase (Ease.OutCubic);

		enveloppe.transform.DOScaleY (0.63f, 0.3f).SetEase (Ease.OutCubic).SetDelay(0.3f);

	}

	void ChangeInfo ()
	{
		// Until this runs, the text fields stay cleared and the artwork shows the card back set by
		// AnimApparitionCarte.
		nameText.text = card.name;
		descriptionText.text = card.description;
		artworkImage.sprite = card.artwork;
	}

	void PlaySound ()
	{
		// This is called after card has been chosen, so the clip belongs to the newly picked card.
		audioSource.clip = card.audioClip;
		audioSource.Play ();
	}

	/// <summary>
	/// This changes the background, the deck backs and the envelope at nbCard 7 and again at nbCard
	/// 14. dosCarte is also updated so that later reveals show the matching back. Values other than
	/// 7 and 14 at or above 7 leave the current set in place.
	/// </summary>
	void UpdateCardAsset()
	{
		if (nbCard < 7)
		{
			fondCarte.sprite = fond_Carte_1;
			dosCarte = dos_carte_1;
			paquetCarte.sprite = dos_carte_1;
			paquetCarte_1.sprite = dos_carte_1;
			paquetCarte_2.sprite = dos_carte_1;
			enveloppe.GetComponent<SpriteRenderer> ().sprite = enveloppe_1;
		}
		else if (nbCard == 7)
		{
			fondCarte.sprite = fond_Carte_2;
			dosCarte = dos_carte_2;
			paquetCarte.sprite = dos_carte_2;
			paquetCarte_1.sprite = dos_carte_2;
			paquetCarte_2.sprite = dos_carte_2;
			enveloppe.GetComponent<SpriteRenderer> ().sprite = enveloppe_2;
		}
		else if (nbCard == 14)
		{
			fondCarte.sprite = fond_Carte_3;
			dosCarte = dos_carte_3;
			paquetCarte.sprite = dos_carte_3;
			paquetCarte_1.sprite = dos_carte_3;
			paquetCarte_2.sprite = dos_carte_3;
			enveloppe.GetComponent<SpriteRenderer> ().sprite = enveloppe_3;
		}
	}
}
