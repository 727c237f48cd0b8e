/*
 * Serializable base data for a room type: cost, size, consumption, build time, view names and the
 * upgrades it can take. UpdateUpgrades reverts every currently applied upgrade, then applies the
 * new selection and raises OnUpgradesChanged, so fields hold base values plus the applied
 * upgrades. Property changes work by reflection on public fields named by the change key, which
 * lets subclass fields be upgraded too. Clone gives each room its own upgrade list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class RoomData
{
	public string name;
	
	public bool isAvailableInShop;
	public bool isAssignable;
	public int price;
	public int size;
	public int electricityConsumption;
	public float staminaConsumption;
	public float roomBuildTime;

	public string viewName;
	public string squareSpriteName;
	public string description;

	public int upgradeSlots;
	public List<RoomUpgrade> availabaleUpgrades;
	[HideInInspector]
	public List<int> currentUpgrades;
	
	public event Action OnUpgradesChanged;
	
	public void UpdateUpgrades(int[] newUpgrades)
	{
		Debug.Log("Setting upgrades");
		foreach (var currentUpgradeIndex in currentUpgrades)
		{
			foreach (var change in availabaleUpgrades[currentUpgradeIndex].propertyChanges)
			{
				ResetPropertyChange(change);

			}

			// Worked example: consumption stored as 7 with upgrade 0 (cost 2) applied reverts to
			// 5; selecting upgrade 1 (cost 3) then makes it 8.
			electricityConsumption -= availabaleUpgrades[currentUpgradeIndex].electricityConsumption;
		}
		
		currentUpgrades.Clear();
		// Each index must lie within availabaleUpgrades; a repeated index is applied twice.
		foreach (var selectedUpgradeIndex in newUpgrades)
		{
			currentUpgrades.Add(selectedUpgradeIndex);
			
			foreach (var change in availabaleUpgrades[selectedUpgradeIndex].propertyChanges)
			{
				ChangeProperty(change);
			}
			
			electricityConsumption += availabaleUpgrades[selectedUpgradeIndex].electricityConsumption;
		}
		
		OnUpgradesChanged.Invoke();
	}

	/// <summary>
	/// Inverse of ChangeProperty: Adding subtracts val and Multiplying divides by it; a key naming
	/// no public field is ignored, and other field types are only logged.
	/// </summary>
	public void ResetPropertyChange(UpgradePropertyChange change)
	{
		FieldInfo field = GetType().GetField(change.key);
		if (field != null)
		{
			switch (change.type)
			{
				case UpgradePropertyChangeType.Adding:
					if (field.FieldType == typeof(int))
						field.SetValue(this,  ((int)field.GetValue(this) - (int)change.val));
					else if(field.FieldType == typeof(float))
						field.SetValue(this,  ((float)field.GetValue(this) - change.val));
					else
					{
						Debug.Log("Type does not match");
					}
					break;
				case UpgradePropertyChangeType.Multiplying:
					if (field.FieldType == typeof(int))
						field.SetValue(this,  ((int)field.GetValue(this) / (int)change.val));
					else if(field.FieldType == typeof(float))
						field.SetValue(this,  ((float)field.GetValue(this) / change.val));
					else
					{
						Debug.Log("Type does not match");
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
	
	/// <summary>
	/// For int fields val is cast to int, dropping any fraction, so an Adding change of 1.5 adds 1.
	/// </summary>
	public void ChangeProperty(UpgradePropertyChange change)
	{
		FieldInfo field = GetType().GetField(change.key );
		if (field != null)
		{
			switch (change.type)
			{
				case UpgradePropertyChangeType.Adding:
					if(field.FieldType == typeof(int))
						field.SetValue(this,  ((int)field.GetValue(this) + (int)change.val));
					else if(field.FieldType == typeof(float))
						field.SetValue(this, ((float)field.GetValue(this) + change.val));
					else
					{
						Debug.Log("Type does not match");
					}
					break;
				case UpgradePropertyChangeType.Multiplying:
					if(field.FieldType == typeof(int))
						field.SetValue(this,  ((int)field.GetValue(this) * (int)change.val));
					else if(field.FieldType == typeof(float))
						field.SetValue(this, ((float)field.GetValue(this) * change.val));
					else
					{
						Debug.Log("Type does not match");
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

		}
	}

	public virtual void SetupComponents(Room r)
	{

	}

	public virtual RoomData Clone()
	{
		// MemberwiseClone copies fields shallowly; giving the clone its own currentUpgrades keeps
		// its upgrades from changing the source, while availabaleUpgrades stays shared.
		var clone = MemberwiseClone() as RoomData;
		clone.currentUpgrades = new List<int>(currentUpgrades.ToArray());
		return clone;
	}
}
