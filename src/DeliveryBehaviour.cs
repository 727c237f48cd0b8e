using UnityEngine;

/// <summary>
/// Drives a delivery truck: asks the city for a delivery, takes the goods reserved for it at the
/// source district, brings them to the destination district's storage and looks for the next one.
/// </summary>
public class DeliveryBehaviour : MonoBehaviour
{
	/// <summary> Seconds a truck with no delivery waits before asking again. </summary>
	private const float DELIVERY_REQUEST_DELAY = 2f;

	private DeliveryTruck truck;
	private TruckView truckView;
	/// <summary> What the reservation at the source district still holds, per good. </summary>
	private int[] reservedLoad;
	private float waitProgress;

	public void Setup(DeliveryTruck truck)
	{
		this.truck = truck;
		truckView = truck.truckView;
		truckView.OnTargetReached += OnTargetReached;
	}

	private void Update()
	{
		if (TimeManager.IsTimeFrozen())
		{
			return;
		}

		// A resting truck goes to work once its district is the player's: the truck of a garage in
		// a district not taken yet stays parked until the garage unlocks.
		if (truck.state == TruckState.Idle && IsInPlayerDistrict())
		{
			truck.state = TruckState.Waiting;
			waitProgress = DELIVERY_REQUEST_DELAY;
			City.Instance.TrackTruckCount();
		}

		if (truck.state == TruckState.Waiting)
		{
			waitProgress += Time.deltaTime;
			if (waitProgress >= DELIVERY_REQUEST_DELAY)
			{
				waitProgress = 0f;
				TryStartDelivery();
			}
		}
	}

	private bool IsInPlayerDistrict()
	{
		int cityIndex = Mathf.RoundToInt(transform.position.x / Settings.GetSettings<CitySettings>().distanceBetweenDistricts);
		return City.GetDistrict(cityIndex).authority == DistrictAuthority.Player;
	}

	/// <summary>
	/// With a delivery, reserves its load at the source and drives there; with none, keeps waiting.
	/// </summary>
	private void TryStartDelivery()
	{
		Delivery delivery = City.GetDelivery(truck);
		if (delivery == null)
		{
			return;
		}

		truck.currentDelivery = delivery;
		reservedLoad = delivery.plannedLoad.Clone() as int[];
		delivery.loadDistrict.storageManager.RegisterPlannedTransaction(reservedLoad);
		truck.state = TruckState.MovingToSource;
		truckView.MoveTo(City.GetDistrictView(delivery.loadDistrict).transform.position.x);
	}

	private void OnTargetReached()
	{
		switch (truck.state)
		{
			case TruckState.MovingToSource:
				Load();
				break;
			case TruckState.MovingToDestination:
				Unload();
				break;
			case TruckState.Leaving:
				truckView.Remove();
				break;
		}
	}

	/// <summary>
	/// Takes the reserved goods on board; a good whose reserved count is no longer there stays
	/// behind. The rest of the reservation is released.
	/// </summary>
	private void Load()
	{
		StorageManager source = truck.currentDelivery.loadDistrict.storageManager;
		for (int i = 0; i < reservedLoad.Length; i++)
		{
			StoragableType type = (StoragableType)(i + 1);
			// A taken load is no longer reserved; what stays behind is released below.
			if (reservedLoad[i] > 0 && source.GetRawCount(type) >= reservedLoad[i])
			{
				if (source.TryGetReservedItem(type, reservedLoad[i]))
				{
					truck.GetCurrentStorage().AddItem(type, reservedLoad[i]);
					reservedLoad[i] = 0;
				}
			}
		}
		ReleaseReservation();

		if (truck.GetCurrentStorage().IsEmpty())
		{
			FinishDelivery();
			return;
		}

		truck.state = TruckState.MovingToDestination;
		truckView.MoveTo(City.GetDistrictView(truck.currentDelivery.unloadDistrict).transform.position.x);
	}

	/// <summary>
	/// Puts the cargo into the destination's storage; what does not fit stays on board.
	/// </summary>
	private void Unload()
	{
		StorageManager destination = truck.currentDelivery.unloadDistrict.storageManager;
		StorageModel cargo = truck.GetCurrentStorage();
		for (int i = 0; i < truck.currentDelivery.plannedLoad.Length; i++)
		{
			StoragableType type = (StoragableType)(i + 1);
			int count = Mathf.Min(cargo.GetCount(type), destination.GetAvailableSpace(type));
			if (count > 0 && destination.TryAddItem(type, count))
			{
				cargo.RemoveItem(type, count);
			}
		}
		FinishDelivery();
	}

	private void FinishDelivery()
	{
		truck.currentDelivery = null;
		truck.state = TruckState.Waiting;
		// Looks for the next delivery right away.
		waitProgress = DELIVERY_REQUEST_DELAY;
	}

	private void ReleaseReservation()
	{
		if (reservedLoad != null)
		{
			truck.currentDelivery.loadDistrict.storageManager.DeregisterPlannedTransaction(reservedLoad);
			reservedLoad = null;
		}
	}

	/// <summary>
	/// Stops the work, takes the truck out of the city's list and sends it off the street past the
	/// first district; it is removed when it gets there.
	/// </summary>
	public void Fire()
	{
		ReleaseReservation();
		truck.currentDelivery = null;
		truck.state = TruckState.Leaving;
		City.RemoveDeliveryTruck(truck);
		City.Instance.TrackTruckCount();
		truckView.MoveTo(-Settings.GetSettings<CitySettings>().distanceBetweenDistricts);
	}
}
