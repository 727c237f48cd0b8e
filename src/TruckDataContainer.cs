using UnityEngine;

/// <summary>
/// Exposes serialized truck data (police and offender cars).
/// </summary>
public class TruckDataContainer : DataContainer<Truck>
{
	[SerializeField]
	Truck truckData;

	public override Truck GetData() => truckData;
}
