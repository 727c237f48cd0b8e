/*
 * Citizen variant of the character data; its setup adds a Citizen component.
 */
using UnityEngine;

[System.Serializable]
public class CitizenData : CharacterData
{
    public CitizenData()
    {

    }

    public override void SetupComponents(GameObject go)
    {
        go.AddComponent<Citizen>();
    }
}
