using System;
using System.Collections.Generic;

/// <summary>
/// Данные аккаунта
/// </summary>
[System.Serializable]
public class BasementLayoutData
{
	/// <summary>
	/// Что находится в ячейке
	/// </summary>
	public List<Type> cellData;
	
	/// <summary>
	/// Данные о комнате
	/// </summary>
	public Dictionary<int, RoomData> roomData;
	
	/// <summary>
	/// Начальные параметры
	/// </summary>
	public BasementLayoutData()
	{
		// Both collections start empty rather than null, so code using a freshly built layout can
		// add or iterate without null checks.
		cellData = new List<Type>();
		roomData = new Dictionary<int, RoomData>();
	}
}

/// <summary>
/// Данные о персонажах
/// </summary>
[Serializable]
public class BasementCharacterData
{
	/// <summary>
	/// Данные о персонажах
	/// </summary>
	public List<CharacterData> charData;
	
	/// <summary>
	/// Назначение персонажей
	/// </summary>
	public List<int> charAssignments;
	
	/// <summary>
	/// Начальные параметры
	/// </summary>
	public BasementCharacterData()
	{
		// Same rule as the layout data: these lists start empty, never null.
		charData = new List<CharacterData>();
		charAssignments = new List<int>();
	}
}
