/*
 * Returns the same serialized CitizenData instance on every call, as CharacterData.
 */
using UnityEngine;

public class CitizenDataContainer : DataContainer<CharacterData>
{
    [SerializeField]
    private CitizenData citizen;

    public override CharacterData GetData()
    {
        return citizen;
    }
}
