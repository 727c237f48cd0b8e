using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A car on the street between districts. Saved with the city; its view is not.
/// </summary>
[Serializable]
public class Truck
{
	public string truckNameId;
	public TruckType truckType;
	/// <summary> World units per second along the street. </summary>
	public float speed;
	[HideInInspector]
	public TruckState state;

	[NonSerialized]
	[JsonIgnore]
	public TruckView truckView;

	/// <summary>
	/// Copy without the view, e.g. of a saved truck before it gets a new one.
	/// </summary>
	public virtual Truck Clone()
	{
		Truck t = MemberwiseClone() as Truck;
		t.truckView = null;
		return t;
	}

	/// <summary>
	/// A new truck from the settings data.
	/// </summary>
	public virtual Truck CloneRandomized()
	{
		return Clone();
	}
}
