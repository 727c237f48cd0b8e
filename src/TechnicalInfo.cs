/*
 * Shows the project version, prefixed with "v.", in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechnicalInfo : MonoBehaviour 
{

    [SerializeField]
    private Text version;

	private void Awake () 
	{
        version.text = "v." + ProjectInfo.Version;
	}
}
