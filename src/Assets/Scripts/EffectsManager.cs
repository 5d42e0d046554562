/*
 * Shows and hides one effect object per value read through SceneReferences.get.ressources, with
 * each value keeping its own counter. GaugesLow turns on an effect when its value is at or below
 * lowValue and resets that counter to nbCards. It also turns on alert_Effect, but only when the
 * counter was zero. DecrementeCompteurs counts each running counter down and hides the effect when
 * the counter reaches zero, and StopOneShotEffects hides the alert.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour
{
	[Header ("Gauge Effects")]
	public	GameObject		mentalHealth_Effect;
	public	GameObject		oxygen_Effect;
	public	GameObject		orientation_Effect;
	public	GameObject		temperature_Effect;

	[Header ("One Shot Effects")]
	public	GameObject		alert_Effect;

	[Header ("Values")]
	public	float			lowValue = 15;
	public	int				nbCards = 3;

	private	int				mentalHealth_Compteur;
	private	int				oxygen_Compteur;
	private	int				orientation_Compteur;
	private	int				temperature_Compteur;

	public void GaugesLow ()
	{
		mentalHealth_Compteur = GaugeLow (SceneReferences.get.ressources.mentalHealth, mentalHealth_Compteur, mentalHealth_Effect);
		oxygen_Compteur = GaugeLow (SceneReferences.get.ressources.oxygen, oxygen_Compteur, oxygen_Effect);
		orientation_Compteur = GaugeLow (SceneReferences.get.ressources.orientation, orientation_Compteur, orientation_Effect);
		temperature_Compteur = GaugeLow (SceneReferences.get.ressources.temperature, temperature_Compteur, temperature_Effect);
	}

	int GaugeLow (float value, int compteur, GameObject effect)
	{
		// With lowValue 15 and nbCards 3, an oxygen value of 12 shows oxygen_Effect and sets its
		// counter to 3. After three DecrementeCompteurs calls with no new low reading, the effect
		// is hidden again.
		if (value > lowValue)
		{
			return compteur;
		}
		if (compteur == 0)
		{
			alert_Effect.SetActive (true);
		}
		effect.SetActive (true);
		return nbCards;
	}

	public void DecrementeCompteurs ()
	{
		mentalHealth_Compteur = Decremente (mentalHealth_Compteur, mentalHealth_Effect);
		oxygen_Compteur = Decremente (oxygen_Compteur, oxygen_Effect);
		orientation_Compteur = Decremente (orientation_Compteur, orientation_Effect);
		temperature_Compteur = Decremente (temperature_Compteur, temperature_Effect);
	}

	int Decremente (int compteur, GameObject effect)
	{
		if (compteur > 0 && --compteur == 0)
		{
			effect.SetActive (false);
		}
		return compteur;
	}

	public void StopOneShotEffects ()
	{
		alert_Effect.SetActive (false);
	}
}
