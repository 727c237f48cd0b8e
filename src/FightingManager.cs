/*
 * Runs fights in one district. StartFight gathers defenders by the district's authority, shows fog
 * and queues offence spawns; DeregisterFighter takes each fallen fighter off its side, and once
 * either side is empty after the whole offence has spawned, OnFightEnd settles the outcome. With
 * no defenders the fight ends as soon as the last offender spawns. OnFightEnd hands the district
 * over or keeps it, clears both sides, restores music and the alarm and saves.
 */
using System;
using System.Collections.Generic;

public class FightingManager
{
    private District district;
    /// <summary>
    /// One entry per basement cell, resized in InitExplorationMap and StartFight.
    /// </summary>
    public int[] explorationMap;

    private List<Fighter> offence;
    private List<Fighter> defence;

    private bool isFighting;
    /// <summary>
    /// Set only once every queued offender has spawned, so losses before that cannot end the fight.
    /// </summary>
    private bool isOffenceSpawned;

    public FightingManager(District d)
    {
        district = d;
        offence = new List<Fighter>();
        defence = new List<Fighter>();
    }

    public bool IsFighting()
    {
        return isFighting;
    }

    public static bool AnywhereIsFighting()
    {
        foreach(var d in City.GetDistricts())
        {
            if (d.fightingManager.IsFighting()) return true;
        }
        return false;
    }

    public void AddDefender(Fighter fighter)
    {
        defence.Add(fighter);
    }

    public bool IsDefender(Fighter fighter)
    {
        return defence.Contains(fighter);
    }

    public void DeregisterFighter(Fighter fighter)
    {
        // A fighter whose fraction matches the current authority is a defender; any other is an
        // offender.
        if (fighter.GetFraction() == district.authority)
        {
            defence.Remove(fighter);
        }
        else
        {
            offence.Remove(fighter);
        }

        if (defence.Count == 0 || offence.Count == 0)
        {
            if (isOffenceSpawned)
            {
                OnFightEnd();
            }
        }
    }

    private void OnFightEnd()
    {
        // Cleared before the AnywhereIsFighting check below, so this district no longer counts as
        // fighting.
        isFighting = false;
        // When the defenders are wiped out, a Police or Neutral district passes to the Player and
        // a Player district passes to the Police.
        if (defence.Count == 0)
        {
            // Change authority to opponents
            district.ChangeAuthority(
                (district.authority != DistrictAuthority.Player
                ? DistrictAuthority.Player
                : DistrictAuthority.Police)
            );

            // Clear out offensive AI
            foreach (var f in offence)
            {
                // Remaining offenders lose their OffenderAI once the district is taken.
                UnityEngine.Object.Destroy(f.GetComponent<OffenderAI>());
            }


        }
        else
        {
            // Defenders held, so only the buttons refresh.
            City.GetDistrictView(district).OnAuthorityChanged();
        }



        // Checked after any handover, so a district just lost to the Police also drops its fog.
        if (district.authority == DistrictAuthority.Police)
        {
            City.GetDistrictView(district.cityIndex).DisableFog();
        }
        offence.Clear();
        defence.Clear();
        if (!AnywhereIsFighting())
        {
            MusicController.BackToNormalTheme();
        }

        NavigationBar.Instance.SetAlarm(district.cityIndex, false);
        PersistanceManager.Save();
    }

    public void InitExplorationMap()
    {
        explorationMap = new int[district.basement.cells.Count];
    }

    public void StartFight(List<CharacterData> data)
    {
        // Checked before isFighting is set, so the battle theme starts only with the first fight
        // in the city.
        if (!AnywhereIsFighting())
        {
            MusicController.PlayBattleTheme();
        }

        isFighting = true;
        offence = new List<Fighter>();
        defence = new List<Fighter>();
        explorationMap = new int[district.basement.cells.Count];
        //Enable defencive units
        switch (district.authority)
        {
            // Employees leaving the basement do not defend; Neutral districts get no defenders at
            // all.
            case DistrictAuthority.Player:
                foreach (var e in district.characterManager.GetCharacters<Employee>())
                {
                    if (!e.IsLeavingBasement())
                    {
                        defence.Add(e.GetComponent<Fighter>());
                    }
                }
                break;
            case DistrictAuthority.Police:
                foreach (var c in district.characterManager.GetCharacters<Cop>())
                {
                    defence.Add(c.GetComponent<Fighter>());
                }
                break;
            case DistrictAuthority.Neutral:
                break;
            default:
                break;
        }
        City.GetDistrictView(district.cityIndex).EnableFog();

        SpawnOffence(data);
    }

    private void SpawnOffence(List<CharacterData> data)
    {
        isOffenceSpawned = false;
        // Counts down in the spawn callbacks.
        int spawnCount = data.Count;
        for (int i = 0, limit = data.Count; i < limit; i++)
        {
            // Copied per iteration so each callback sets up its own unit's data.
            var tempData = data[i];
            CharacterFactory.EnqueueSpawnRequest(district, data[i].characterType, s =>
            {
                var offenceUnit = s;
                offenceUnit.GetComponent<Character>().Setup(district, tempData);

                // Open the door for a unit spawned at the entrance
                if (offenceUnit.GetComponent<Character>().GetCurrentCell() is EntranceCell)
                {
                    district.basement.GetEntranceCell().ToggleDoor();
                }

                EffectsManager.Appear(offenceUnit.GetComponent<Character2dAnimator>().GetView(), 0.3f);

                offence.Add(offenceUnit.GetComponent<Fighter>());
                spawnCount--;
                if (spawnCount == 0)
                {
                    isOffenceSpawned = true;
                }

                // Offenders get AI only while defenders exist; otherwise the last spawn ends the
                // fight at once.
                if (defence.Count > 0)
                {
                    offenceUnit.AddComponent<OffenderAI>();
                }
                else if (spawnCount == 0)
                {
                    OnFightEnd();
                }
            },

            (i != 1)
            );
        }
    }
}
