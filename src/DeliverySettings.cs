using System;
using System.Collections.Generic;

/// <summary>
/// The player's choices for a delivery truck: where it loads, where it unloads and which goods it
/// carries. A null district list means automatic: every district that fits.
/// </summary>
[Serializable]
public class DeliverySettings
{
	public List<int> sourceDistricts;
	public List<int> destinationDistricts;
	/// <summary> One flag per good, in StoragableType order from Green. </summary>
	public bool[] loadType;

	public DeliverySettings Clone()
	{
		DeliverySettings s = MemberwiseClone() as DeliverySettings;
		s.sourceDistricts = sourceDistricts != null ? new List<int>(sourceDistricts) : null;
		s.destinationDistricts = destinationDistricts != null ? new List<int>(destinationDistricts) : null;
		s.loadType = loadType.Clone() as bool[];
		return s;
	}
}
