using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Trucks: in the console player's new game (the home district produces, a district taken by the
/// player sells, a garage gives the truck), and in a bare scene of the parts trucks use.
/// </summary>
public class TruckTests : Game
{
	const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary> Places the room on the first two free cells of the upper floor, as the room shop does. </summary>
	static Room Build(District district, string roomName)
	{
		var cell = district.basement.cells.OfType<EmptyRoomCell>().First(c => c.id < district.basement.GetHorizontalSize() && c.rightNeighbour is EmptyRoomCell);
		Assert.True(district.basement.TryPlaceRoom(cell, RoomSettings.GetAllRoomData().Single(r => r.name == roomName)));
		return district.basement.rooms.Last();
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
	public void GoodsProducedInOneDistrictArriveInAnotherDistrictsStorageByTruck()
	{
		District home = NewGame();
		District taken = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral);
		taken.ChangeAuthority(DistrictAuthority.Player);
		Build(taken, "room_sell");
		Build(taken, "room_storage");
		Build(home, "room_garage");

		// The taken district makes nothing: what reaches its storage was made at home and carried.
		Assert.True(RunUntil(() => taken.storageManager.GetRawCount(StoragableType.Green) > 0, 180));
		Assert.Equal(0, taken.basement.GetRoomCount<ProductionRoom>());
	}

	[Fact]
	public void ASavedTruckComesBackWithItsCargoAndChoicesAndGoesBackToWork()
	{
		District home = NewGame();
		Build(home, "room_garage");
		Assert.True(RunUntil(() => City.GetActiveTrucks().Count == 1, 60));
		DeliveryTruck truck = City.GetActiveTrucks()[0];
		truck.GetCurrentStorage().AddItem(StoragableType.Purple, 4);
		truck.deliverySettings.destinationDistricts = new List<int> { home.cityIndex };
		// Pausing saves the game.
		Run("wait 10", "key Escape");

		Continue();

		truck = City.GetActiveTrucks().Single();
		Assert.Equal(TruckState.Waiting, truck.state);
		Assert.Equal(4, truck.GetCurrentStorage().GetCount(StoragableType.Purple));
		Assert.Equal(new List<int> { home.cityIndex }, truck.deliverySettings.destinationDistricts);

		// The save made as the game loads keeps it too.
		Continue();
		Assert.Single(City.GetActiveTrucks());
	}

	[Fact]
	public void AGameWhoseOnlyGarageIsInATakenDistrictContinuesWithItsTruckAtThatGarageAndSavesAgain()
	{
		NewGame();
		District taken = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral);
		taken.ChangeAuthority(DistrictAuthority.Player);
		float garage = Build(taken, "room_garage").transform.position.x;
		Assert.True(RunUntil(() => City.GetActiveTrucks().Count == 1, 60));
		Run("wait 10", "key Escape");

		Continue();

		Assert.Equal(garage, City.GetActiveTrucks().Single().truckView.transform.position.x);
		Assert.Equal("districtLabel: 2 / 5", Label("districtLabel"));
		// The load ran to its end, so the game saves again.
		Assert.False(PersistanceManager.isLoadingFromSave);
	}

	[Fact]
	public void TheTruckPanelChoosesTheDistrictsTheTruckDeliversTo()
	{
		District home = NewGame();
		District taken = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral);
		taken.ChangeAuthority(DistrictAuthority.Player);
		Build(taken, "room_sell");
		Build(home, "room_garage");
		Assert.True(RunUntil(() => City.GetActiveTrucks().Count == 1 && City.GetDstDistricts().Count == 2, 60));
		DeliveryTruck truck = City.GetActiveTrucks()[0];
		SelectionManager.RegisterSelection(truck.truckView);

		// Both selling districts come checked while the choice is automatic; one is unchecked, and
		// stays so when the rows are sorted.
		Run("click OnDstEditButtonClicked", "click OnClick 1", "click nameButton", "click applyButton");
		Assert.Single(truck.deliverySettings.destinationDistricts);

		// With one row checked, select all checks both and select none neither.
		Run("click OnDstEditButtonClicked", "click selectAllButton", "click applyButton");
		Assert.Equal(new[] { home.cityIndex, taken.cityIndex }.OrderBy(i => i), truck.deliverySettings.destinationDistricts.OrderBy(i => i));

		Run("click OnDstEditButtonClicked", "click OnClick 1", "click selectNoneButton", "click applyButton");
		Assert.Empty(truck.deliverySettings.destinationDistricts);
	}

	[Fact]
	public void TheGarageSellsTrucksOnlyWhileItsSlotsAreNotTaken()
	{
		Room garage = Build(NewGame(), "room_garage");
		// The garage comes with a truck of its own; it has room for one more.
		Assert.True(RunUntil(() => City.GetActiveTrucks().Count == 1, 60));
		int money = Money();
		int price = ((DeliveryTruck)Settings.GetSettings<TruckSettings>().GetDeliveryTrucks().First()).price;

		SelectionManager.RegisterSelection(garage);
		Run("click RoomActionButton", "click Buy", "wait 1");
		Assert.Equal(2, City.GetActiveTrucks().Count);
		Assert.Equal(money - price, Money());

		// With the money for it, a third truck is still refused.
		Profile.Instance.TryProcessTransaction(1000);
		SelectionManager.RegisterSelection(garage);
		Run("click RoomActionButton", "click Buy", "wait 1");
		Assert.Equal(2, City.GetActiveTrucks().Count);
		Assert.Equal(money - price + 1000, Money());
	}

	[Fact]
	public void TheGoodsTogglesChangeTheLoadOfTheSelectedTruckOnly()
	{
		Room garage = Build(NewGame(), "room_garage");
		Assert.True(RunUntil(() => City.GetActiveTrucks().Count == 1, 60));
		SelectionManager.RegisterSelection(garage);
		Run("click RoomActionButton", "click Buy", "wait 1");
		var trucks = City.GetActiveTrucks();

		SelectionManager.RegisterSelection(trucks[0].truckView);
		Run("click items0", "click items1");
		SelectionManager.RegisterSelection(trucks[1].truckView);

		Assert.Equal(new[] { false, false, true, true }, trucks[0].deliverySettings.loadType);
		Assert.Equal(new[] { true, true, true, true }, trucks[1].deliverySettings.loadType);
	}

	[Fact]
	public void ADemolishedGarageTakesItsSlotsAway()
	{
		Room garage = Build(NewGame(), "room_garage");
		Assert.True(RunUntil(() => City.Instance.truckSlots > 0, 60));

		garage.DeleteRoom();

		Assert.Equal(0, City.Instance.truckSlots);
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

	[Fact]
	public void ATruckIsGivenNoDeliveryOfGoodsThePlayerUnticked()
	{
		BuildScene();
		AddDistrict(0).AddItem(StoragableType.Green, 8);
		AddDistrict(1);
		var truck = CreateDeliveryTruck(6f);
		truck.deliverySettings.loadType = new bool[4];

		Assert.Null(City.GetDelivery(truck));
	}

	[Fact]
	public void TwoTrucksLoadingAtOneSourceLeaveNoReservationBehindWhenSomeGoodsWentMeanwhile()
	{
		BuildScene();
		StorageModel produced = AddDistrict(0);
		AddDistrict(1);
		produced.AddItem(StoragableType.Green, 10);
		// Part loaded, each has room for five more: together they hold back all ten.
		var first = CreateDeliveryTruck(6f);
		var second = CreateDeliveryTruck(6f);
		first.GetCurrentStorage().AddItem(StoragableType.Green, 15);
		second.GetCurrentStorage().AddItem(StoragableType.Green, 15);
		EngineHost.Frame(0.5f);
		Assert.Equal(0, City.GetDistrict(0).storageManager.GetCount(StoragableType.Green));

		// A seller takes two from the storage room, reserved or not.
		produced.RemoveItem(StoragableType.Green, 2);
		for (int i = 0; i < 20; i++)
			EngineHost.Frame(0.5f);

		StorageManager source = City.GetDistrict(0).storageManager;
		Assert.Equal(source.GetRawCount(StoragableType.Green), source.GetCount(StoragableType.Green));
	}
}
