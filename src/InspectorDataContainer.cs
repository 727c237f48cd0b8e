/*
 * Returns the inspector data set in the Inspector, handing out that same instance on every call.
 */
using UnityEngine;

public class InspectorDataContainer : DataContainer<CharacterData> {
	[SerializeField] private InspectorData inspector;
	
	public override CharacterData GetData() {
		return inspector;
	}
}
