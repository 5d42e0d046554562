/*
 * Holds the data for one card: its name, text, picture and sound, the two answer captions, and
 * four integer effects for each answer, covering mental health, oxygen, orientation and
 * temperature.
 */
using UnityEngine;

public class Card : ScriptableObject
{
	[Header ("Card")]
	public	new string		name;
	public	string			description;
	public	Sprite			artwork;
	public	AudioClip		audioClip;

	[Header ("Answers")]
	public	string			description_droite;
	public	string			description_gauche;

	[Header ("Right Effects")]
	public	int				mentalHealth_droite;
	public	int				oxygen_droite;
	public	int				orientation_droite;
	public	int				temperature_droite;

	[Header ("Left Effects")]
	public	int				mentalHealth_gauche;
	public	int				oxygen_gauche;
	public	int				orientation_gauche;
	public	int				temperature_gauche;
}
