/*
 * Looks up room configuration from room data assets loaded from Resources under the RoomSettings
 * path. It can return all of them or only those of one subtype. On Awake, a list of rooms for each
 * type is keyed by a single letter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Настройки комнат
/// </summary>
public class RoomSettings : ScriptableObject
{
	
	private static string settingsPath = "Settings/RoomSettings/";
	
	/// <summary>
	/// Ассоциации типа комнат по имени
	/// </summary>
	public Dictionary<char, IList> basementConfigKeyListPair = null;

	
	/// <summary>
	/// Each call loads every container again and keeps those whose data is a T, including
	/// subclasses of T, in Resources.LoadAll order.
	/// </summary>
	public static List<T> GetRoomsDataOfType<T>() where T : RoomData
	{

		var rooms = new List<T>();
		foreach (var data in Resources.LoadAll<DataContainer<RoomData>>(settingsPath))
		{
			if (data.GetData() is T)
				rooms.Add(data.GetData() as T);
		}

		return rooms;
	}
	
	public static List<RoomData> GetAllRoomData()
	{

		var rooms = new List<RoomData>();
		foreach (var data in Resources.LoadAll<DataContainer<RoomData>>(settingsPath))
		{
				rooms.Add(data.GetData());
		}

		return rooms;
	}

	/// <summary>
	/// Ассоциация строк для файлов сейва уровней со списками данных комнат
	/// </summary>
	private void Awake()
	{
		// Thirteen letters map to thirteen room types, and each list holds every loaded room of
		// that type. A letter not listed here has no entry, so an indexer lookup on it throws.
		basementConfigKeyListPair = new Dictionary<char, IList>
		{
			{'P', GetRoomsDataOfType<ProductionRoomData>()},
			{'E', GetRoomsDataOfType<ElectricityRoomData>()},
			{'S', GetRoomsDataOfType<StorageRoomData>()},
			{'G', GetRoomsDataOfType<GarageRoomData>()},
			{'M', GetRoomsDataOfType<ModRoomData>()},
			{'U', GetRoomsDataOfType<UnlockRoomData>()},
			{'D', GetRoomsDataOfType<DecorRoomData>()},
			{'H', GetRoomsDataOfType<HealRoomData>()},
			{'A', GetRoomsDataOfType<SellRoomData>()},
			{'B', GetRoomsDataOfType<SecurityRoomData>()},
			{'R', GetRoomsDataOfType<RestRoomData>()},
			{'C', GetRoomsDataOfType<TrainingRoomData>()},
			{'F', GetRoomsDataOfType<EmployeeRoomData>()}
		};
	}
}
