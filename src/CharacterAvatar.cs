/*
 * Holds the six part images of one avatar and the ID string describing its parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterAvatar : MonoBehaviour {

	public Image body;
	public Image head;
	public Image eyes;
	public Image nose;
	public Image mouth;
	public Image hair;

	public string combinationID;
}
