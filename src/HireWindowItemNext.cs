/*
 * A list row showing the seconds until HireWindow's next employee is available, rounded to a whole
 * number and refreshed on enable and on Setup.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class HireWindowItemNext : MonoBehaviour, IUIContainerItem
{
	[SerializeField] private Text nextAvailable;	

	private void OnEnable()
	{
		UpdateState();
	}

	public void UpdateState()
	{
		nextAvailable.text = "next_available".Localize() + UIManager.Instance.GetWindow<HireWindow>().GetTimeForNextAvailableEmployee().ToString("0.") + " " + "seconds".Localize();
	}

	public void Setup(object itemData, IUIContainer container)
	{
		UpdateState();
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
