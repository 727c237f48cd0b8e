using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A truck the player buys to carry goods between districts; DeliveryBehaviour drives it.
/// </summary>
[Serializable]
public class DeliveryTruck : Truck
{
	public string truckName;
	public string descriptionText;
	public string spriteName;
	/// <summary> Sprite names a new truck picks its look from. </summary>
	public string[] truckSkins;
	public int price;
	public string storageViewConfigName;
	public DeliverySettings deliverySettings;

	/// <summary>
	/// Resolved by name on each access and kept out of JSON; only the name is saved.
	/// </summary>
	[JsonIgnore]
	public StorageViewConfiguration storageViewConfig
	{
		get
		{
			return StorageSettings.GetConfig(storageViewConfigName);
		}
	}

	[NonSerialized]
	[JsonIgnore]
	public Delivery currentDelivery;

	/// <summary>
	/// The cargo on board; saved so goods on the way survive loading.
	/// </summary>
	[HideInInspector]
	public StorageModel storage;

	public StorageModel GetCurrentStorage()
	{
		return storage;
	}

	/// <summary>
	/// The copy gets its own delivery choices, so editing one truck leaves the others alone.
	/// </summary>
	public override Truck Clone()
	{
		DeliveryTruck t = base.Clone() as DeliveryTruck;
		t.deliverySettings = deliverySettings.Clone();
		t.currentDelivery = null;
		return t;
	}

	/// <summary>
	/// A new truck: one of the skins, and an empty storage of its own.
	/// </summary>
	public override Truck CloneRandomized()
	{
		DeliveryTruck t = base.CloneRandomized() as DeliveryTruck;
		t.spriteName = truckSkins[UnityEngine.Random.Range(0, truckSkins.Length)];
		t.storage = new StorageModel();
		t.storage.Setup(storageViewConfig.storageSettings);
		return t;
	}
}
