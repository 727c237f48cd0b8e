/*
 * Drives the home district's basement from a fresh new game using the inputs a player would give:
 * world objects are touched, named buttons are clicked through Run commands, and results are read
 * back from Money(), the basement's cell and room lists, and UI windows. Small helpers turn one
 * player action into its exact command sequence, such as touching a cell and then clicking
 * RoomActionButton. Game time passes only through Run("wait ..."), so each test waits out
 * hollowing or build times before it checks the finished state. Some checks read private fields by
 * reflection, and some rely on Continue() reloading a save made by pressing Escape.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Digging, building, upgrading and removing rooms in the player's own district, through the console
/// player's new game: world objects are clicked, buttons pressed, money read off the screen.
/// </summary>
public class BuildingTests : Game
{
	/// <summary>
	/// xUnit creates a new instance for every test method, so each test starts on its own new game.
	/// </summary>
	public BuildingTests()
	{
		NewGame();
	}

	static Basement Basement { get { return Home.basement; } }

	static void Touch(Component target) { Touch(target.transform.position); }

	/// <summary>
	/// Converts game days into the seconds the wait command takes, plus one second so the timer has
	/// surely passed. With a 60-second day, 0.5 days gives "wait 31". InvariantCulture keeps a dot
	/// as the decimal mark whatever the machine's locale.
	/// </summary>
	static void Wait(float gameDays)
	{
		Run("wait " + (gameDays * TimeManager.gameDayLengthInSeconds + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary> Digs the ground cell out through its price label and the action button; gives the price shown. </summary>
	static int Dig(GroundCell cell)
	{
		var view = cell.GetComponentInChildren<GroundCellView>();
		// The price is read from the label before the touch: the label text, such as "$150", loses
		// its leading dollar sign, and any other text in the label makes int.Parse throw.
		int price = int.Parse(view.GetComponentInChildren<Text>().text.TrimStart('$'));
		Touch(view);
		Run("click RoomActionButton");
		return price;
	}

	static RoomShopWindow OpenShopOn(EmptyRoomCell cell)
	{
		// Takes the same two steps as Dig, but on an empty cell the action button opens the shop,
		// which is then fetched from UIManager.
		Touch(cell);
		Run("click RoomActionButton");
		return UIManager.Instance.GetWindow<RoomShopWindow>();
	}

	static RoomShopItem ShopItem<T>(RoomShopWindow shop) where T : RoomData
	{
		// First throws if the shop lists no room whose data is of type T.
		return shop.GetComponentsInChildren<RoomShopItem>().First(item => item.GetRoomData() is T);
	}

	/// <summary> The navigation bar's squares of the current district, by cell id. </summary>
	static Image[] NavigationBarCells()
	{
		// Reads NavigationBar's private districtCells field by name; if that field is renamed,
		// GetField returns null and this line throws. The array is indexed by cityIndex.
		var cells = (DistrictCell[])typeof(NavigationBar).GetField("districtCells", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NavigationBar.Instance);
		return cells[City.GetCurrentDistrict().cityIndex].cells;
	}

	/// <summary>
	/// Throws if the basement has no production room; the tests that use it expect the new game to
	/// start with exactly one.
	/// </summary>
	static Room ProductionRoom() { return Basement.GetRooms<ProductionRoom>()[0].GetRoom(); }

	[Fact]
	public void DiggingChargesTheShownPriceAndHollowsTheCellIntoAnEmptyRoom()
	{
		// Picks a ground cell that still shows a dig view and lies next to a walkable cell, which
		// is the kind the test expects to be diggable.
		var ground = Basement.cells.OfType<GroundCell>().First(c => c.GetComponentInChildren<GroundCellView>() != null && (c.leftNeighbour is WalkableCell || c.rightNeighbour is WalkableCell));
		int id = ground.id, money = Money();

		int price = Dig(ground);

		Assert.Equal(money - price, Money());
		// The dug cell is replaced in place, so the same id now holds an EmptyRoomCell. Cells are
		// stored row by row, so adding GetHorizontalSize() to an id gives the cell one row down:
		// with a width of 10, cell 23 lies above cell 33.
		var hollowed = Assert.IsType<EmptyRoomCell>(Basement.cells[id]);
		Assert.True(hollowed.IsHollowing());
		// While the cell is hollowing it has no navigation bar square, and the square appears once
		// the hollowing time has passed.
		Assert.Null(NavigationBarCells()[id]);
		Wait(Settings.GetSettings<GameSettings>().cellHollowingTime);
		Assert.False(hollowed.IsHollowing());
		Assert.NotNull(NavigationBarCells()[id]);
		// The ground below can be dug next.
		Assert.NotNull(Basement.cells[id + Basement.GetHorizontalSize()].GetComponentInChildren<GroundCellView>());
	}

	[Fact]
	public void DiggingBelowALadderLeadsTheLadderDown()
	{
		// Picks ground directly under a ladder; once it is hollowed, that cell must itself be a
		// LadderCell that a path from the entrance reaches.
		var ground = Basement.cells.OfType<GroundCell>().First(c => c.topNeighbour is LadderCell);
		int id = ground.id, money = Money();

		Assert.Equal(money - Dig(ground), Money());
		Wait(Settings.GetSettings<GameSettings>().cellHollowingTime);

		Assert.IsType<LadderCell>(Basement.cells[id]);
		Assert.NotNull(Basement.GetPath(Basement.GetEntranceCell(), Basement.cells[id]));
	}

	[Fact]
	public void ARoomBoughtInTheShopIsChargedAndWorksOnceBuilt()
	{
		// Uses an upper-floor cell so that the floor rule cannot refuse the first room.
		var shop = OpenShopOn(Basement.cells.OfType<EmptyRoomCell>().First(c => Basement.IsInUpperFloor(c.id)));
		Assert.True(UIManager.Instance.IsWindowOpen(shop));
		// The shop opens with its first room selected.
		var data = shop.GetComponentsInChildren<RoomShopItem>()[0].GetRoomData();
		int money = Money(), rooms = Basement.rooms.Count;

		// placeButton buys the selected room: the shop closes, the price is charged, and the new
		// room is appended to the end of Basement.rooms, which is why the test takes rooms.Last().
		Run("click placeButton");

		Assert.False(UIManager.Instance.IsWindowOpen(shop));
		Assert.Equal(money - data.price, Money());
		var room = Basement.rooms.Last();
		Assert.Equal(rooms + 1, Basement.rooms.Count);
		Assert.True(room.IsBuilding());
		// Waiting roomBuildTime days ends the building phase; after that the room carries the
		// data's name and is listed among the basement's RoomBehaviours.
		Wait(data.roomBuildTime);
		Assert.False(room.IsBuilding());
		Assert.Equal(data.name, room.name);
		Assert.Contains(room.GetComponent<RoomBehaviour>(), Basement.GetRooms<RoomBehaviour>());
	}

	[Fact]
	public void AnUpgradeChangesTheRoomAndRemovingItUndoesItForHalfThePrice()
	{
		var room = ProductionRoom();
		var data = room.GetRoomData() as ProductionRoomData;
		var upgrade = data.availabaleUpgrades[0];
		float rate = data.productionRate;
		int money = Money(), consumption = City.GetCurrentDistrict().resourceManager.GetElectricityConsumption();
		// The device is the child named after upgrade.viewName, and passing true also searches
		// inactive children, so it is found whether shown or hidden. Single throws unless exactly
		// one child matches.
		var device = room.GetComponentsInChildren<Transform>(true).Single(t => t.name == upgrade.viewName).gameObject;

		Touch(room);
		// Run executes several commands in order: open the room's upgrade list, then press
		// install.
		Run("click upgradeButton", "click installButton");

		// currentUpgrades holds indexes into availabaleUpgrades, so installing the first upgrade
		// gives [0].
		Assert.Equal(new[] { 0 }, data.currentUpgrades);
		// The first property change multiplies the production rate, so a rate of 2 with val 1.5
		// gives 3. Power use rises by the upgrade's consumption and money falls by its price.
		Assert.Equal(rate * upgrade.propertyChanges[0].val, data.productionRate);
		Assert.Equal(consumption + upgrade.electricityConsumption, City.GetCurrentDistrict().resourceManager.GetElectricityConsumption());
		Assert.Equal(money - upgrade.price, Money());
		Assert.True(device.activeSelf);

		// The room stays selected: its panel opens the upgrades again, with the installed one first;
		// clicking it again buys nothing, though a slot, the money and the power are there.
		var generator = RoomSettings.GetAllRoomData().Single(r => r.name == "room_electricity");
		// The generator is placed through TryPlaceRoom rather than the shop, and the wait lets it
		// finish building before the money is read.
		Assert.True(Basement.TryPlaceRoom(Basement.cells.OfType<EmptyRoomCell>().First(c => Basement.IsInUpperFloor(c.id)), generator));
		Wait(generator.roomBuildTime);
		money = Money();
		// OnClick is the installed upgrade's item in the reopened list; currentUpgrades must stay
		// [0] and never become [0, 0].
		Run("click upgradeButton", "click OnClick");
		Assert.Equal(new[] { 0 }, data.currentUpgrades);
		Assert.Equal(money, Money());
		// Removal reverses the rate, the device and the upgrade list, and refunds half the price
		// with integer division, so a price of 75 gives 37.
		Run("click removeButton");

		Assert.Empty(data.currentUpgrades);
		Assert.Equal(rate, data.productionRate);
		Assert.Equal(money + upgrade.price / 2, Money());
		Assert.False(device.activeSelf);
	}

	[Fact]
	public void RemovingARoomRefundsHalfItsPriceAndLeavesEmptyCells()
	{
		var room = ProductionRoom();
		// A room covers size consecutive cells starting at its first cell's id.
		int first = room.GetRoomCell(0).id, size = room.GetRoomData().size, money = Money();

		Touch(room);
		Run("click demolishButton");

		// The refund is half the price, rounded down by integer division.
		Assert.Equal(money + room.GetRoomData().price / 2, Money());
		Assert.Equal(0, Basement.GetRoomCount<ProductionRoom>());
		Assert.DoesNotContain(room, Basement.rooms);
		// Skip and Take walk the ids from first to first + size - 1, and every one of them must be
		// an empty cell again.
		Assert.All(Basement.cells.Skip(first).Take(size), cell => Assert.IsType<EmptyRoomCell>(cell));
	}

	[Fact]
	public void LosingTheDistrictLocksItsRoomsAndDiggingTakingItBackUnlocksThem()
	{
		var district = City.GetCurrentDistrict();

		// Handing the district to the police locks it: its production room stops counting and its
		// dig views vanish. The short wait runs the game on before each check.
		district.ChangeAuthority(DistrictAuthority.Police);
		Run("wait 0.1");
		Assert.Equal(0, district.basement.GetRoomCount<ProductionRoom>());
		Assert.Empty(City.GetDistrictView(district).GetComponentsInChildren<GroundCellView>());

		// Handing the district back to the player restores the single production room and the dig
		// views.
		district.ChangeAuthority(DistrictAuthority.Player);
		Run("wait 0.1");
		Assert.Equal(1, district.basement.GetRoomCount<ProductionRoom>());
		Assert.NotEmpty(City.GetDistrictView(district).GetComponentsInChildren<GroundCellView>());
	}

	[Fact]
	public void ARoomBoughtForACellOfAnotherDistrictIsBuiltThereWhereverTheCameraStandsAndIsSaved()
	{
		var home = Basement;
		// First throws if no district starts neutral; ChangeAuthority takes the district without
		// any attack.
		var taken = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral);
		taken.ChangeAuthority(DistrictAuthority.Player);
		int rooms = taken.basement.rooms.Count, homeRooms = home.rooms.Count;

		// The camera stays on the home district.
		OpenShopOn(taken.basement.cells.OfType<EmptyRoomCell>().First(c => taken.basement.IsInUpperFloor(c.id)));
		// Ten seconds are waited before Escape pauses the game, which saves it for the Continue
		// below.
		Run("click placeButton", "wait 10", "key Escape");

		Assert.Equal(rooms + 1, taken.basement.rooms.Count);
		Assert.Equal(homeRooms, home.rooms.Count);
		// Continue reloads from the save, so the district is looked up again by cityIndex instead
		// of reusing the old reference.
		Continue();
		Assert.Equal(rooms + 1, City.GetDistrict(taken.cityIndex).basement.rooms.Count);
	}

	[Fact]
	public void TheShopRefusesARoomThatTheDistrictHasNoPowerFor()
	{
		var shop = OpenShopOn(Basement.cells.OfType<EmptyRoomCell>().First(c => Basement.IsInUpperFloor(c.id)));
		var item = ShopItem<ProductionRoomData>(shop);
		// This precondition requires the new game's free power slots to be fewer than the
		// production room needs; otherwise the refusal below would prove nothing.
		Assert.True(City.GetCurrentDistrict().resourceManager.GetElectricityFreeSlots() < item.GetRoomData().electricityConsumption);
		int money = Money(), rooms = Basement.rooms.Count;

		// Pressing the item selects it, so placeButton tries this room and not the first one.
		item.GetComponent<Button>().Press();
		Run("click placeButton");

		Assert.Equal(money, Money());
		Assert.Equal(rooms, Basement.rooms.Count);
		Assert.True(UIManager.Instance.IsWindowOpen(shop));
	}

	[Fact]
	public void AShopIsBuiltOnlyOnTheUpperFloor()
	{
		// Two empty cells side by side below the upper floor.
		var cell = Basement.cells.OfType<EmptyRoomCell>().First(c => !Basement.IsInUpperFloor(c.id) && c.rightNeighbour is GroundCell);
		// Digging out the right-hand ground neighbour supplies the second of the two cells.
		Dig(cell.rightNeighbour as GroundCell);
		Wait(Settings.GetSettings<GameSettings>().cellHollowingTime);

		var shop = OpenShopOn(cell);
		var item = ShopItem<SellRoomData>(shop);
		item.GetComponent<Button>().Press();
		// The item itself reports that it can be bought, so the refusal below cannot come from
		// money or power.
		Assert.True(item.IsAvailableForPurchase());
		int money = Money(), rooms = Basement.rooms.Count;
		Run("click placeButton");

		Assert.Equal(money, Money());
		Assert.Equal(rooms, Basement.rooms.Count);
	}

	[Fact]
	public void AnUpgradeIsKeptOnceAfterContinuing()
	{
		var data = ProductionRoom().GetRoomData() as ProductionRoomData;
		Touch(ProductionRoom());
		Run("click upgradeButton", "click installButton");
		float rate = data.productionRate;
		// The room's index in rooms and the district's cityIndex locate the same room again after
		// the reload.
		int room = Basement.rooms.IndexOf(ProductionRoom()), district = City.GetCurrentDistrict().cityIndex;
		// Saves are at least five seconds apart; pausing saves.
		Run("wait 6", "key Escape");

		Continue();

		var loaded = City.GetDistrict(district).basement.rooms[room].GetRoomData() as ProductionRoomData;
		// An upgrade installed once before saving must load as [0] and not be applied twice, and
		// the production rate must equal the saved one.
		Assert.Equal(new[] { 0 }, loaded.currentUpgrades);
		Assert.Equal(rate, loaded.productionRate);
	}
}
