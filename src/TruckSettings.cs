/*
 * Reads truck data from assets in Resources under the TruckSettings path. It can return all
 * delivery trucks, or one truck by name id, logging an error and returning null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Настройки грузовиков
/// </summary>
public class TruckSettings : ScriptableObject
{
	private static string settingsPath = "Settings/TruckSettings/";


	public List<Truck> GetDeliveryTrucks()
	{
		var trucks = new List<Truck>();
		foreach (var data in Resources.LoadAll<DataContainer<Truck>>(settingsPath))
		{
			// The assets are loaded again on every call, and the type check keeps only
			// DeliveryTruck data.
			if (data.GetData() is DeliveryTruck)
				trucks.Add(data.GetData());
		}

		return trucks;
	}

	public Truck GetTruckData(string truckNameId)
	{
		foreach (var data in Resources.LoadAll<DataContainer<Truck>>(settingsPath))
		{
			if (data.GetData().truckNameId == truckNameId)
				return data.GetData();
		}

		Debug.LogError("No such truck, check settings " + truckNameId);
		return null;
	}
}
