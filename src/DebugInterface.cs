/*
 * Debug overlay: two keys toggle a control panel and an info panel. While the info panel is shown,
 * each frame refreshes the inspection level, the cops count and bribe for that level, and the time
 * left before the inspection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DebugInterface : MonoBehaviour
{
	public GameObject        controlView;
	
	public GameObject        infoView;
	
	public InspectionManager inspectionManager;
	
	public Text              inspectionLevel;
	
	public Text              copsCount;
	public Text              bribeAmount;
	public Text              inspectionTime;

	private InspectionSettings inspectionSetting;
	
	public KeyCode controlToggleKey = KeyCode.H;
	public KeyCode infoToggleKey = KeyCode.I;

	/// <summary>
	/// Switches to a fixed 1280×720 window, not full screen.
	/// </summary>
	public void SetRecordResolution()
	{
		Screen.SetResolution(1280, 720, false);
	}
	
	private void Awake()
	{
		// Update reads these settings every frame, so they are cached once here.
		inspectionSetting = Settings.GetSettings<InspectionSettings>();
	}

	private void Update()
	{
		if (Input.GetKeyDown(controlToggleKey))
			controlView.SetActive(!controlView.activeSelf);
		if (Input.GetKeyDown(infoToggleKey))
			infoView.SetActive(!infoView.activeSelf);
		if (infoView.activeSelf)
		{
			// The cops and the bribe are drawn from the level's curves as a raid draws them, anew each frame.
			var data = inspectionManager.inspectionManagerData;
			inspectionLevel.text = data.inspectionLevel.ToString();
			copsCount.text = inspectionSetting.troupsCount.GetIntegerValue(data.inspectionLevel).ToString();
			bribeAmount.text = Mathf.FloorToInt(inspectionSetting.bribeAmount.GetValue(data.inspectionLevel).FloorToSpecificInt(50)).ToString();
			// The time left is the wait time minus the progress. The "0." format drops the
			// decimals by rounding, e.g. 30 − 12.4 = 17.6 shows as 18.
			inspectionTime.text = (data.waitTime - data.waitProgress).ToString("0.");
		}
	}
}
