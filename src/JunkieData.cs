/*
 * Addiction values read by Junkie; setup adds only the Junkie component and, unlike InspectorData,
 * does not call the base setup.
 */
using UnityEngine;

[System.Serializable]
public class JunkieData : CharacterData {

	[Header("Addiction")] [Space(8)]
	[SerializeField] public float maxTimeBetweenDoses;
	[SerializeField] public float maxWaitTime;
	[SerializeField] public float injurySpeed;
	[SerializeField] public float agressionChance;
	
	public override void SetupComponents(GameObject go) {
		go.AddComponent<Junkie>();
	}
}
