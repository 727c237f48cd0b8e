using UnityEngine;

/// <summary>
/// Exposes serialized delivery truck data as generic truck data.
/// </summary>
public class DeliveryTruckDataContainer : DataContainer<Truck>
{
	[SerializeField]
	DeliveryTruck truckData;

	public override Truck GetData() => truckData;
}
