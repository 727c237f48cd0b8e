using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test continues a saved game whose districts are the shipped district settings, one each, laid out
/// by their start settings: City.Load builds them through DistrictView, Basement and CellFactory.
/// </summary>
public class BasementTests : IDisposable
{
	static readonly JsonSerializerSettings auto = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

	/// <summary> Inactive holder: prefabs don't run, their copies do. </summary>
	readonly Transform prefabs;

	public BasementTests()
	{
		PlayerPrefs.folder = Directory.CreateTempSubdirectory().FullName;
		prefabs = new GameObject("prefabs").transform;
		prefabs.gameObject.SetActive(false);
	}

	public void Dispose()
	{
		PersistanceManager.isLoadingFromSave = false;
		EngineHost.Clear();
	}

	static List<DistrictSettings> ShippedDistricts()
	{
		return Settings.GetSettings<CitySettings>().categories.SelectMany(c => c.districtSettings).ToList();
	}

	/// <summary>
	/// Fills a component's empty serialized references as a scene would: arrays and lists empty, objects and
	/// components on new children of its object (filled the same way).
	/// </summary>
	static T Fill<T>(T component, int depth = 2) where T : Component
	{
		for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
				var fieldType = field.FieldType;
				object value = null;
				if (fieldType.IsArray)
					value = Array.CreateInstance(fieldType.GetElementType(), 0);
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(fieldType);
				else if (fieldType == typeof(GameObject) || fieldType == typeof(Transform))
					value = Child(component.gameObject, field.Name);
				else if (typeof(Component).IsAssignableFrom(fieldType) && depth > 0)
				{
					var child = Child(component.gameObject, field.Name);
					if (fieldType.Namespace == "UnityEngine.UI") child.AddComponent<RectTransform>();
					var added = child.AddComponent(fieldType == typeof(Collider) ? typeof(BoxCollider) : fieldType);
					value = added is MonoBehaviour ? Fill(added, depth - 1) : added;
				}
				if (value is GameObject childObject && fieldType == typeof(Transform)) value = childObject.transform;
				if (value != null) field.SetValue(component, value);
			}
		return component;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static void Set(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	GameObject Prefab(string name, params Type[] components)
	{
		var prefab = Child(prefabs.gameObject, name);
		foreach (var type in components)
		{
			var added = prefab.GetComponent(type) ?? prefab.AddComponent(type);
			if (added is MonoBehaviour) Fill(added);
		}
		return prefab;
	}

	/// <summary> A scene object, woken once its references are set (the rest filled by Fill). </summary>
	static T SceneObject<T>(string name, Action<T> setup = null, params Type[] before) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (var type in before) go.AddComponent(type);
		var component = go.AddComponent<T>();
		setup?.Invoke(component);
		Fill(component);
		go.SetActive(true);
		return component;
	}

	/// <summary>
	/// Saves a game of the shipped districts (staff left out unless asked), builds the game scene's pieces
	/// that basements use, and runs the first frame: City loads the districts, then the game saves.
	/// </summary>
	void ContinueGame(bool withStaff = false)
	{
		var save = new CitySaveData { mainDistrictIndex = 0 };
		foreach (var settings in ShippedDistricts())
			save.districts.Add(new District
			{
				cityIndex = save.districts.Count,
				districtSettingsId = settings.GetHashCode(),
				authority = settings.defaultAuthority,
				savedSetting = settings.startSetting,
				savedCharacters = withStaff ? settings.startCharacters : "{}"
			});
		PlayerPrefs.SetString("City", JsonConvert.SerializeObject(save, auto));
		PersistanceManager.LoadFromSave();

		SceneObject<PersistanceManager>("PersistanceManager");
		SceneObject<EffectsManager>("EffectsManager");
		SceneObject<EmployeeManager>("EmployeeManager");
		SceneObject<DecorBuilder>("DecorBuilder", builder =>
		{
			var views = new List<GameObject> {
				Prefab("fogView", typeof(SpriteRenderer)), Prefab("visibleCell", typeof(SpriteRenderer)),
				Prefab("roomSelection", typeof(Image)), Prefab("buildingDecor"), Prefab("slideDoorView"),
				Prefab("entranceDoor", typeof(EntranceDoor)), Prefab("groundCell", typeof(GroundCellView), typeof(BoxCollider)),
				Prefab("buildingProgress", typeof(CellProgressView)), Prefab("progressBar", typeof(RectTransform), typeof(Slider), typeof(SlicedProgressBar)),
				Prefab("charMood"), Prefab("charSelection")
			};
			for (int size = 1; size <= 2; size++)
				views.AddRange(new[] { Prefab("roomShadow" + size), Prefab("roomLamp" + size) });
			Set(builder, "views", views);
			Set(builder, "roomViews", RoomSettings.GetAllRoomData().Select(r => r.viewName).Distinct()
				.Select(view => Prefab(view, typeof(RoomViewController))).ToList());
			Set(builder, "storagableCellViewPrefab", Prefab("storagableCell", typeof(SpriteRenderer)));
		});
		SceneObject<NavigationBar>("NavigationBar", bar =>
		{
			Set(bar, "districtCellPrefab", Prefab("districtCell", typeof(LayoutElement), typeof(DistrictCell)).GetComponent<DistrictCell>());
			foreach (var field in new[] { "truckViewPrefab", "offenderTruckViewPrefab", "copTruckViewPrefab" })
				Set(bar, field, Prefab("truckView", typeof(NavigationBarTruckView)).GetComponent<NavigationBarTruckView>());
		}, typeof(RectTransform), typeof(Scrollbar));
		if (withStaff)
		{
			SceneObject<AnimationManager>("AnimationManager", manager =>
				Set(manager, "animationOverridesBase", new List<AnimatorOverrideController> { new AnimatorOverrideController { name = "employee" } }));
			SceneObject<CharacterFactory>("CharacterFactory", factory => Set(factory, "character",
				Prefab("character", typeof(Character), typeof(Character2dAnimator), typeof(CharacterStateMachine), typeof(Fighter), typeof(BoxCollider))));
		}
		SceneObject<City>("City", city =>
		{
			Set(city, "districtViewPrefab", Prefab("district", typeof(DistrictView)));
			Set(city, "truckLabel", Child(Prefab("truckCounter", typeof(Image)), "label").AddComponent<Text>());
		});

		EngineHost.Frame(0.02f);
	}

	static CitySaveData SavedGame()
	{
		return JsonConvert.DeserializeObject<CitySaveData>(PlayerPrefs.GetString("City"), auto);
	}

	[Fact]
	public void ShippedLayoutsAreBuiltAndSavedBackTheSame()
	{
		ContinueGame();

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
	public void StartStaffWorkInTheirRoomsAndAreSavedThere()
	{
		ContinueGame(withStaff: true);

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
		ContinueGame();
		var basement = City.GetDistrict(0).basement;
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

		for (int second = 0; second <= restRoom.roomBuildTime * TimeManager.gameDayLengthInSeconds + 1; second++)
			EngineHost.Frame(1f);
		Assert.False(room.IsBuilding());
		Assert.Equal(1, basement.GetRoomCount<RestRoom>());
	}

	[Fact]
	public void PathChangesRowsOnlyByTheLadder()
	{
		ContinueGame();
		var basement = City.GetDistrict(0).basement;
		var cells = basement.cells;

		// Empty cell 14 is right below empty cell 6; the way down is the ladder at 3 and 11.
		var start = basement.FindCellByPosition(cells[6].CharacterPositionXRandomized());
		Assert.Equal(new[] { 6, 5, 4, 3, 11, 12, 13, 14 }.Select(id => cells[id].CharacterPosition()), basement.GetPath(start, cells[14]));
		// Ground is not walked.
		Assert.Null(basement.GetPath(start, cells[22]));
	}
}
