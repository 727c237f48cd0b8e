/*
 * Binds one District to its scene object. Setup spawns the saved citizens, tops up junkies in
 * player districts, builds the basement and exploration map, hides fog outside player districts
 * and moves the UI to the entrance; Update then rewrites the labels every frame. The move and
 * attack windows open only while no fight runs in the district.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class DistrictView : MonoBehaviour
{
    [SerializeField]
    private Text nameLabel;
    [SerializeField]
    private Text energyLabel;
    [SerializeField]
    private Text populationLabel;
    [SerializeField]
    private GameObject basement;
    [SerializeField]
    private SpriteRenderer fogView;
    [SerializeField]
    private Transform uiTransform;

    [SerializeField]
    private GameObject moveButton;
    [SerializeField]
    private GameObject attackButton;

    private District district;

    public void Setup(District data)
    {
        this.district = data;
        // Button state follows every later authority change.
        this.district.OnAuthorityChanged += OnAuthorityChanged;
        for (int i = 0; i < district.savedCitizenCount; i++)
        {
            district.SpawnCitizen();
        }

        if (district.authority == DistrictAuthority.Player)
        {
            district.CheckJunkieQuantity();
        }

        district.basement.InitBasement();
        // Runs after InitBasement, because the map's size is the basement cell count.
        district.fightingManager.InitExplorationMap();

        if (district.authority != DistrictAuthority.Player)
        {
            fogView.gameObject.SetActive(false);
        }

        // Only x follows the entrance, so the UI lines up with the entrance cell.
        Vector3 entrance = district.basement.GetEntranceCell().transform.localPosition;
        var t = uiTransform.localPosition;
        uiTransform.localPosition = new Vector3(entrance.x, t.y, t.z);

        // Sets the buttons for the current authority.
        OnAuthorityChanged();
    }

    public void EnableFog()
    {
        fogView.gameObject.SetActive(true);

        foreach (Cell c in district.basement.cells)
        {
            if (c is WalkableCell)
                (c as WalkableCell).EnableFog();
        }
    }

    public void DisableFog()
    {
        fogView.gameObject.SetActive(false);

        foreach (Cell c in district.basement.cells)
        {
            if (c is WalkableCell)
                (c as WalkableCell).DisableFog();
        }
    }

    public void OnAttackClicked()
    {
        if (!district.fightingManager.IsFighting())
        {
            UIManager.Instance.ToggleWindow<AttackWindow>().SetTargetDistrict(district);
        }
    }

    public void HideAttackInterface()
    {
        attackButton.gameObject.SetActive(false);
    }

    public void OnAuthorityChanged()
    {
        // Move needs a player district not in a fight; attack shows for any other district.
        moveButton.SetActive(district.authority == DistrictAuthority.Player && !district.fightingManager.IsFighting());
        attackButton.gameObject.SetActive(district.authority != DistrictAuthority.Player);
    }

    void Update()
    {
        nameLabel.text = district.name;
        energyLabel.text = district.resourceManager.GetElectricityConsumption() + " / " + district.resourceManager.GetElectricityCapacity();
        // Junkies over total population.
        populationLabel.text = district.characterManager.GetCharacters<Junkie>().Count + " / " + (district.characterManager.GetCharacters<Citizen>().Count + district.characterManager.GetCharacters<Junkie>().Count);
    }

    public void MoveHereClicked()
    {
        if (!district.fightingManager.IsFighting())
        {
            UIManager.Instance.ToggleWindow<MoveCharactersWindow>().SetTargetDistrict(district);
        }
    }

    public GameObject GetBasement()
    {
        return basement;
    }

    public District GetDistrict()
    {
        return district;
    }
}
