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

	public void SetRecordResolution()
	{
		// A fixed 1280 by 720 size; false means windowed, not fullscreen.
		Screen.SetResolution(1280, 720, false);
	}
	
	private void Awake()
	{
		// Fetched once in Awake and kept for the lifetime of this object.
		inspectionSetting = Settings.GetSettings<InspectionSettings>();
	}
}
