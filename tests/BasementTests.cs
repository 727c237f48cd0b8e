using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Basements in the console player's game: the shipped layouts and start staff as City.Load builds them
/// through DistrictView, Basement and CellFactory, placing a room, and walking between rows.
/// </summary>
public class BasementTests : Game
{
	static readonly JsonSerializerSettings auto = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

	static List<DistrictSettings> ShippedDistricts()
	{
		return Settings.GetSettings<CitySettings>().categories.SelectMany(c => c.districtSettings).ToList();
	}

	/// <summary>
	/// Continues a saved new game whose city was swapped for the shipped districts, one each, laid out by
	/// their start settings with their start staff; the game saves right after loading.
	/// </summary>
	static void ContinueShippedDistricts()
	{
		// Pausing saves the game (saves are at least five seconds apart).
		NewGame();
		Run("wait 6", "key Escape");
		EngineHost.Clear();
		var save = new CitySaveData { mainDistrictIndex = 0 };
		foreach (var settings in ShippedDistricts())
			save.districts.Add(new District
			{
				cityIndex = save.districts.Count,
				districtSettingsId = settings.GetHashCode(),
				authority = settings.defaultAuthority,
				savedSetting = settings.startSetting,
				savedCharacters = settings.startCharacters
			});
		PlayerPrefs.SetString("City", JsonConvert.SerializeObject(save, auto));
		Continue();
	}

	static CitySaveData SavedGame()
	{
		return JsonConvert.DeserializeObject<CitySaveData>(PlayerPrefs.GetString("City"), auto);
	}

	[Fact]
	public void ShippedLayoutsAreBuiltAndSavedBackTheSame()
	{
		ContinueShippedDistricts();

		var saved = SavedGame();
		foreach (var (settings, district) in ShippedDistricts().Zip(saved.districts))
		{
			var start = JsonConvert.DeserializeObject<BasementLayoutData>(settings.startSetting, auto);
			var back = JsonConvert.DeserializeObject<BasementLayoutData>(district.savedSetting, auto);
			Assert.Equal(start.cellData, back.cellData);
			Assert.Equal(start.roomData.ToDictionary(r => r.Key, r => r.Value.name), back.roomData.ToDictionary(r => r.Key, r => r.Value.name));

			var basement = City.GetDistrict(district.cityIndex).basement;
			Assert.NotNull(basement.GetEntranceCell());
			Assert.Contains(basement.cells, cell => cell is GroundCell);
		}

		// Only the rooms of a district the player holds are at work.
		var home = City.GetDistrict(0).basement;
		Assert.Equal(1, home.GetRoomCount<ProductionRoom>());
		var market = City.GetDistrict(2).basement;
		Assert.Single(market.rooms);
		Assert.Equal(0, market.GetRoomCount<SellRoom>());
	}

	[Fact]
	public void ADecorRoomOfAShippedLayoutPutsDecorOnItsCellsOnceBuilt()
	{
		ContinueShippedDistricts();

		var room = City.GetDistricts().SelectMany(d => d.basement.rooms).First(r => r.GetRoomData() is DecorRoomData);
		for (int i = 0; i < room.GetRoomData().size; i++)
			Assert.Contains(room.GetRoomCell(i).GetComponentsInChildren<Transform>(), t => t.name == "Decor");
		// The scene's chances put decor sprites on some of the city's cells.
		Assert.Contains(EngineHost.objects, g => g != null && g.transform.parent != null && g.transform.parent.name == "Decor" && g.GetComponent<SpriteRenderer>().sprite != null);
	}

	[Fact]
	public void StartStaffWorkInTheirRoomsAndAreSavedThere()
	{
		ContinueShippedDistricts();

		var employees = City.GetDistrict(0).characterManager.GetCharacters<Employee>();
		Assert.Equal(2, employees.Count);
		Assert.All(employees, employee => Assert.Same(employee.GetCurrentAssignment(), (employee.GetComponent<Character>().GetCurrentCell() as RoomCell).GetRoom()));

		var start = JsonConvert.DeserializeObject<BasementCharacterData>(ShippedDistricts()[0].startCharacters, auto);
		var back = JsonConvert.DeserializeObject<BasementCharacterData>(SavedGame().districts[0].savedCharacters, auto);
		Assert.Equal(start.charAssignments, back.charAssignments);
	}

	[Fact]
	public void RoomTakesFreeEmptyCellsOfOneRowAndIsBuiltOverTime()
	{
		var basement = NewGame().basement;
		var restRoom = RoomSettings.GetRoomsDataOfType<RestRoomData>()[0];

		// Cell 7 ends the upper floor; cell 14 has ground on its right.
		Assert.False(basement.TryPlaceRoom(basement.cells[7] as EmptyRoomCell, restRoom));
		Assert.False(basement.TryPlaceRoom(basement.cells[14] as EmptyRoomCell, restRoom));
		Assert.True(basement.TryPlaceRoom(basement.cells[6] as EmptyRoomCell, restRoom));

		var room = (basement.cells[6] as RoomCell).GetRoom();
		Assert.Same(room, (basement.cells[7] as RoomCell).GetRoom());
		Assert.NotSame(restRoom, room.GetRoomData());
		Assert.True(room.IsBuilding());
		Assert.Equal(0, basement.GetRoomCount<RestRoom>());

		Assert.True(RunUntil(() => !room.IsBuilding(), restRoom.roomBuildTime * TimeManager.gameDayLengthInSeconds + 1));
		Assert.Equal(1, basement.GetRoomCount<RestRoom>());
	}

	[Fact]
	public void PathChangesRowsOnlyByTheLadder()
	{
		var basement = NewGame().basement;
		var cells = basement.cells;

		// Empty cell 14 is right below empty cell 6; the way down is the ladder at 3 and 11.
		var start = basement.FindCellByPosition(cells[6].CharacterPositionXRandomized());
		Assert.Equal(new[] { 6, 5, 4, 3, 11, 12, 13, 14 }.Select(id => cells[id].CharacterPosition()), basement.GetPath(start, cells[14]));
		// Ground is not walked.
		Assert.Null(basement.GetPath(start, cells[22]));
	}
}
