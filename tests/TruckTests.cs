using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TruckTests : IDisposable
{
	const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	public void Dispose()
	{
		TimeManager.UnfreezeTime();
		SelectionManager.ResetCurrentSelection();
		EngineHost.Clear();
	}

	/// <summary> Sets a field that the scene fills in the inspector. </summary>
	static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, AnyField).SetValue(target, value);
	}

	/// <summary>
	/// The part of the game scene that trucks use: the navigation bar with its truck markers, and the
	/// City with the truck prefab and the truck count label. City stays disabled, so its Start does not
	/// generate a city; the districts are added by AddDistrict.
	/// </summary>
	static void BuildScene()
	{
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var marker = new GameObject("truckMarker", typeof(RectTransform), typeof(NavigationBarTruckView));
		marker.transform.SetParent(prefabs.transform);
		var districtCell = new GameObject("districtCell", typeof(LayoutElement), typeof(DistrictCell));
		districtCell.transform.SetParent(prefabs.transform);
		var truck = new GameObject("truck", typeof(TruckView), typeof(BoxCollider));
		truck.transform.SetParent(prefabs.transform);

		var barObject = new GameObject("NavigationBar");
		barObject.SetActive(false);
		barObject.AddComponent<RectTransform>();
		barObject.AddComponent<Scrollbar>();
		var bar = barObject.AddComponent<NavigationBar>();
		foreach (var field in new[] { "truckViewPrefab", "copTruckViewPrefab", "offenderTruckViewPrefab" })
			SetField(bar, field, marker.GetComponent<NavigationBarTruckView>());
		SetField(bar, "districtCellPrefab", districtCell.GetComponent<DistrictCell>());
		SetField(bar, "disrtictsContainer", new GameObject("districts").AddComponent<HorizontalLayoutGroup>());
		SetField(bar, "districtCamera", new GameObject("camera").AddComponent<Camera>());
		barObject.SetActive(true);

		var city = new GameObject("City").AddComponent<City>();
		city.enabled = false;
		SetField(city, "truckViewPrefab", truck);
		var label = new GameObject("truckLabel").AddComponent<Text>();
		label.transform.SetParent(new GameObject("truckCount", typeof(Image)).transform);
		SetField(city, "truckLabel", label);
	}

	/// <summary> A district of the player at its place in the row, with one storage. </summary>
	static StorageModel AddDistrict(int cityIndex)
	{
		var district = new District { cityIndex = cityIndex, authority = DistrictAuthority.Player, storageManager = new StorageManager() };
		district.basement = new Basement(district);
		var view = new GameObject("district " + cityIndex).AddComponent<DistrictView>();
		view.enabled = false;
		view.transform.position = Vector3.right * cityIndex * Settings.GetSettings<CitySettings>().distanceBetweenDistricts;
		SetField(view, "district", district);
		((Dictionary<District, DistrictView>)typeof(City).GetField("districtViews", AnyField).GetValue(null)).Add(district, view);

		var storage = new StorageModel();
		storage.Setup(new StorageModelSettings { rows = 2, collumns = 2, cellLimit = 5 });
		district.storageManager.AddStorage(storage);
		return storage;
	}

	static DeliveryTruck CreateDeliveryTruck(float x)
	{
		var truck = (DeliveryTruck)City.CreateTruck("delivery_truck");
		truck.truckView.transform.position = new Vector3(x, 0, 0);
		truck.deliverySettings.sourceDistricts = new List<int> { 0 };
		truck.deliverySettings.destinationDistricts = new List<int> { 1 };
		return truck;
	}

	[Fact]
	public void TruckDrivesAlongTheStreetOverTimeAndReportsItsArrivalOnce()
	{
		BuildScene();
		TruckView car = City.CreateTruck("police_car").truckView;
		car.MoveTo(6f);
		int arrivals = 0;
		car.OnTargetReached += () => arrivals++;

		EngineHost.Frame(0.5f);
		float halfSecond = car.transform.position.x;
		Assert.InRange(halfSecond, 0.1f, 5.9f);

		TimeManager.FreezeTime();
		EngineHost.Frame(0.5f);
		Assert.Equal(halfSecond, car.transform.position.x);

		TimeManager.UnfreezeTime();
		for (int i = 0; i < 20; i++)
			EngineHost.Frame(0.5f);
		Assert.Equal(6f, car.transform.position.x);
		Assert.Equal(1, arrivals);
	}

	[Fact]
	public void TruckCarriesTheGoodsOfOneDistrictIntoTheStorageOfAnother()
	{
		BuildScene();
		StorageModel produced = AddDistrict(0);
		StorageModel sold = AddDistrict(1);
		produced.AddItem(StoragableType.Green, 8);
		StorageManager source = City.GetDistrict(0).storageManager;
		var truck = CreateDeliveryTruck(6f);

		EngineHost.Frame(0.5f);
		// On its way to the source, the planned load is held back from others.
		Assert.Equal(TruckState.MovingToSource, truck.state);
		Assert.Equal(0, source.GetCount(StoragableType.Green));
		Assert.Contains(truck, City.GetActiveTrucks());

		for (int i = 0; i < 40 && sold.GetTotalCount() == 0; i++)
			EngineHost.Frame(0.5f);

		Assert.Equal(8, sold.GetCount(StoragableType.Green));
		Assert.Equal(0, source.GetRawCount(StoragableType.Green));
		Assert.Equal(0, source.GetCount(StoragableType.Green));
		Assert.True(truck.GetCurrentStorage().IsEmpty());
		Assert.Equal(TruckState.Waiting, truck.state);
	}

	[Fact]
	public void FiredTruckReleasesTheReservedGoodsLeavesTheCityListAndDrivesOff()
	{
		BuildScene();
		StorageModel produced = AddDistrict(0);
		AddDistrict(1);
		produced.AddItem(StoragableType.Green, 8);
		var truck = CreateDeliveryTruck(6f);
		EngineHost.Frame(0.5f);

		truck.truckView.Fire();

		Assert.Equal(8, City.GetDistrict(0).storageManager.GetCount(StoragableType.Green));
		Assert.DoesNotContain(truck, City.GetActiveTrucks());
		for (int i = 0; i < 40 && truck.truckView != null; i++)
			EngineHost.Frame(0.5f);
		Assert.True(truck.truckView == null);
		Assert.Equal(8, produced.GetCount(StoragableType.Green));
	}
}
