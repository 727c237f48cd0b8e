/*
 * Character data for police inspectors: a clone drops its district and origin links so it starts
 * unattached, and setup adds Cop on top of the base components.
 */
using UnityEngine;

[System.Serializable]
public class InspectorData : CharacterData {

	public InspectorData() {

	}
	
	public override CharacterData Clone() {
		var outRes = MemberwiseClone() as InspectorData;
		outRes.district = null;
		outRes.origin = null;
		return outRes;
	}

	public override void SetupComponents(GameObject go) {
		base.SetupComponents(go);
		go.AddComponent<Cop>();
	}
}
