/*
 * Holds an employee's tunable stats on top of CharacterData: experience-based properties, fatigue
 * speed and the stamina that Employee drains and refills. Salary and hire value are computed from
 * the property costs, and GetProductivity and GetSellability switch to fatigued values when
 * stamina is low. GainExp applies the experience rewards looked up in CharacterSettings and shows
 * one notification for all level-ups.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class EmployeeData : CharacterData {
	public ExperiencedProperty productivity;
	public ExperiencedProperty sellability, restSpeed;
	public float fatigueSpeed;
	public float costCoefficient;
	public string storageViewConfigName;
	public string mainCharacteristicStringId;

	[JsonIgnore, HideInInspector]
	public string tempStatus;
	[JsonIgnore, HideInInspector]
	public bool tempSelection;

	//Dynamic
	[HideInInspector]
	public float stamina = 1f;
	

	[JsonIgnore, HideInInspector]
	public int hireValue	{
		// The hire value is salary × costCoefficient passed through HelperClass.FloorToSpecificInt
		// with 5.
		get { return (int)HelperClass.FloorToSpecificInt(salary * costCoefficient, 5); }
	}

	[HideInInspector, JsonIgnore]
	public int salary {
		get {
			// Adds four property costs and leaves restSpeed out, then truncates. For example, 10 +
			// 5.5 + 0 + 3 = 18.5 becomes 18.
			return (int)(damage.cost + health.cost + productivity.cost + sellability.cost);
		}
	}

	[HideInInspector, JsonIgnore]
	public StorageViewConfiguration storageViewConfig {
		get {
			return StorageSettings.GetConfig(storageViewConfigName);
		}
	}

	public float GetProductivity () {
		// Stamina strictly above lowStaminaLevel gives the normal value. At or below it gives the
		// fatigued value.
		return stamina > Settings.GetSettings<CharacterSettings>().lowStaminaLevel ? productivity.currentValue : productivity.currentFatiguedValue;
	}

	public float GetSellability () {
		return stamina > Settings.GetSettings<CharacterSettings>().lowStaminaLevel ? sellability.currentValue : sellability.currentFatiguedValue;
	}

	public override CharacterData CloneRandomized () {
		var data = base.CloneRandomized() as EmployeeData;
		// A clone starts rested and gets its own randomized copies of three properties.
		data.stamina = 1f;
		data.productivity = productivity.Randomize();
		data.sellability = sellability.Randomize();
		data.restSpeed = restSpeed.Randomize();
		return data;
	}

	public override void SetupComponents(GameObject go) {
		base.SetupComponents(go);
		go.AddComponent<Employee>();
	}

	public void GainExp(string expKey, Vector3 pos) {
		ExpRewardSetting expReward = Settings.GetSettings<CharacterSettings>().GetExpReward(expKey);
		bool levelUp = false;
		string levelNotification = string.Empty;

		// Unknown keys are ignored. Several level-ups in one call are joined into a single
		// message.
		foreach (ExpCharRewardPair expPair in expReward.rewards) {
			switch (expPair.targetCharacteristic) {
				case "productivity":
					if (productivity.AddExp(expPair.reward)) {
						levelUp = true;
						levelNotification += "Productivity Up! ";
					}
					break;
				case "sellability":
					if (sellability.AddExp(expPair.reward)) {
						levelUp = true;
						levelNotification += "Sellability Up! ";
					}
					break;
				case "damage":
					if (damage.AddExp(expPair.reward)) {
						levelUp = true;
						levelNotification += "Damage Up! ";
					}
					break;
				case "health":
					if (health.AddExp(expPair.reward)) {
						levelUp = true;
						levelNotification += "Health Up! ";
					}
					break;
				case "restSpeed":
					if (restSpeed.AddExp(expPair.reward)) {
						levelUp = true;
						levelNotification += "Restspeed Up! ";
					}
					break;
			}
		}

		if (levelUp) {
			NotificationManager.ShowNotification(levelNotification, pos, Color.yellow, false);
		}
	}
}
