/*
 * Tracks a police inspection level that rises when a police district changes authority, and uses
 * it to pick the cooldown, troop size, door wait and bribe from the settings. Frame time builds up
 * towards the cooldown, and SendCopCar spends it by driving a police car from a random police
 * district to the target district. The car's arrival opens a basement encounter notification and
 * raises that district's alarm. The state lives in InspectorManagerData, which Init builds fresh
 * and Load reads back from PlayerPrefs as JSON under the behaviour's hash key.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InspectorManagerData {
	public int inspectionLevel;
	public float waitTime;
	public float waitProgress;

	public InspectorManagerData() {
		inspectionLevel = 0;
		waitTime = 0;
		waitProgress = 0;
	}
}

public class InspectionManager : PersistantBehaviour {

	private InspectionSettings settings;

	public InspectorManagerData inspectionManagerData;

	public static InspectionManager Instance;

	[SerializeField] private Text copLevelLabel;

	protected override void Awake() {
		base.Awake();
		Instance = this;
		settings = Settings.GetSettings<InspectionSettings>();
		City.OnCityGenerationComplete += OnCityGenerated;
	}

	private void OnDisable() {
		City.OnCityGenerationComplete -= OnCityGenerated;
	}

	private void OnCityGenerated() {
		foreach (var district in City.GetDistricts()) {
			// Only districts held by the police when the city is generated get
			// RaiseInspectionLevel; every district gets RegisterAttack.
			if (district.authority == DistrictAuthority.Police) {
				district.OnAuthorityChanged += RaiseInspectionLevel;
			}
			district.OnAuthorityChanged += RegisterAttack;
		}
	}

	protected override void Init() {
		inspectionManagerData = new InspectorManagerData();
		// The cooldown for level 0 is set here; Load takes the saved value instead.
		inspectionManagerData.waitTime = settings.attacksWaitTime.GetValue(inspectionManagerData.inspectionLevel);
		copLevelLabel.text = inspectionManagerData.inspectionLevel.ToString();
	}

	protected override void Load() {
		inspectionManagerData = JsonConvert.DeserializeObject<InspectorManagerData>(PlayerPrefs.GetString(GetStringHash()));
		copLevelLabel.text = inspectionManagerData.inspectionLevel.ToString();
	}

	public override void Save() {
		PlayerPrefs.SetString(GetStringHash(),JsonConvert.SerializeObject(inspectionManagerData, Formatting.Indented));
	}

	private void Update() {
		// Counts Unity frame time, not TimeManager time, and has no cap, so after a long quiet
		// spell the next SendCopCar call fires at once.
		inspectionManagerData.waitProgress += Time.deltaTime;
	}

	private void RegisterAttack() {
	}

	private void RaiseInspectionLevel() {
		// Unsubscribes from districts now held by the player, so a captured district raises the
		// level once and not again when its authority changes later.
		foreach (var district in City.GetDistricts()) {
			if (district.authority == DistrictAuthority.Player) {
				district.OnAuthorityChanged -= RaiseInspectionLevel;
			}
		}

		// At maxInspectionLevel the level and cooldown stay unchanged, but the label is still
		// refreshed.
		if (inspectionManagerData.inspectionLevel < settings.maxInspectionLevel) {
			inspectionManagerData.inspectionLevel++;
			inspectionManagerData.waitTime = settings.attacksWaitTime.GetValue(inspectionManagerData.inspectionLevel);
		}
		copLevelLabel.text = inspectionManagerData.inspectionLevel.ToString();
	}

	/// <summary>
	/// Does nothing until the cooldown has run out, nor while the police hold no district to send a
	/// car from; a successful call resets it to zero, so deaths in quick succession send only one car.
	/// </summary>
	public void SendCopCar(District district) {
		if (inspectionManagerData.waitProgress >= inspectionManagerData.waitTime) {
			var originDistrict = GetOriginDistrict();
			if (originDistrict == null) {
				return;
			}
			Debug.Log("Sending car to " + district);
			inspectionManagerData.waitProgress = 0f;
			// Captured by the arrival handler, so the inspection hits the district named in this
			// call.
			var targetDistrict = district;

			var car = City.CreateTruck("police_car").truckView;
			car.transform.position = City.GetDistrictView(originDistrict).transform.position;
			car.MoveTo(City.GetDistrictView(targetDistrict).transform.position.x);
			// The district name is appended to the localized message text.
			var notification = new CopCarSpawnedNotification(car, "cop_car_spawned_notification".Localize() + targetDistrict.name, "icon_cop_head");
			NotificationManager.AddInteractiveNotification(notification);
			
			car.OnTargetReached += () => {
				CameraController.Instance.StopFollow(car.transform);
				car.Remove();
				Inspect(targetDistrict);
				NotificationManager.RemoveInteractiveNotification(notification);
			};
		}
	}

	private void Inspect(District d) {
		var inspection = GetInspection();
		var notification = new BasementEncounterNotification(d, inspection, settings.doorWaitTime.GetValue(inspectionManagerData.inspectionLevel));
		NotificationManager.AddInteractiveNotification(notification);
		NavigationBar.Instance.SetAlarm(d.cityIndex, true);
	}

	private District GetTargetDistrict() {
		List<District> districts = new List<District>();
		foreach (var district in City.GetDistricts()) {
			if (district.authority == DistrictAuthority.Player) {
				districts.Add(district);
			}
		}
		// An int Random.Range excludes its upper bound, so each index from 0 to Count-1 can be
		// drawn; with no player district, index 0 of an empty list throws.
		return districts[Random.Range(0, districts.Count)];
	}

	private District GetOriginDistrict() {
		List<District> districts = new List<District>();
		foreach (var district in City.GetDistricts()) {
			if (district.authority == DistrictAuthority.Police) {
				districts.Add(district);
			}
		}
		return districts.Count > 0 ? districts[Random.Range(0, districts.Count)] : null;
	}

	private Troup GetInspection() {
		// Each troop slot draws one character from the group for the current level, and the same
		// one can come up more than once. For example, troupsCount 3 gives three draws.
		var troupsCount = settings.troupsCount.GetIntegerValue(inspectionManagerData.inspectionLevel);
		List<string> troup = new List<string>();
		for (int x = 0; x < troupsCount; x++) {
			List<string> charGroup = settings.GetCharactersGroup(inspectionManagerData.inspectionLevel);
			troup.Add(charGroup.Random());
		}

		return new Troup() {
			characters = troup,
			bribeAmount = Mathf.FloorToInt(settings.bribeAmount.GetValue(inspectionManagerData.inspectionLevel).FloorToSpecificInt(50))
		};
	}
}
