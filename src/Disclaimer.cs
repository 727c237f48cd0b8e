/*
 * Keeps the panel visible only on the launch that first sets the FirstLaunchComplete PlayerPrefs
 * key and hides it on later launches; Close hides it on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class Disclaimer : MonoBehaviour 
{
	[SerializeField] private Text disclaimerCaption;
	[SerializeField] private Text disclaimerText;

	public void Close() 
	{
		gameObject.SetActive(false);
	}

	private void Start()
	{
		if (!PlayerPrefs.HasKey("FirstLaunchComplete"))
            PlayerPrefs.SetInt("FirstLaunchComplete", 1);
		else
			gameObject.SetActive(false);
		
		// Runs even after the panel was just hidden, replacing each text with its Localize result.
		disclaimerCaption.text = disclaimerCaption.text.Localize();
		disclaimerText.text = disclaimerText.text.Localize();
		
	}
}
