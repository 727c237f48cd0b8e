/*
 * Lets the player pick employees from other districts and send them to attack the target district.
 * Awake fills the tables that the base class's Sort uses, keyed by the same tags as the row
 * highlight images. AttackWindowItem.Select adds to or removes from charactersList. AttackClicked
 * turns that list into a movement transaction whose callback starts the fight.
 */
using System;
using System.Collections.Generic;

using Torretix.UI;

using UnityEngine;
using UnityEngine.UI;

public class AttackWindow : BaseCharactersTransitionWindow
{
    [SerializeField]
    protected Button salaryButton;

    protected override void Awake()
    {
        base.Awake();

        // Each tag pairs a sort key with a header button, and the tags must match the
        // highlightImages keys in AttackWindowItem because Sort highlights rows by the same tag.
        sortingDelegates = new Dictionary<string, Func<EmployeeData, object>>
        {
            { "class", (EmployeeData x) => { return x.characterSkin; } },
            { "name", (EmployeeData x) => { return StoryGenerator.Instance.GetNameByID(x.nameID); } },
            { "hp", (EmployeeData x) => { return x.district.characterManager.GetCharacter(x).GetComponent<Fighter>().Health; } },
            { "dmg", (EmployeeData x) => { return x.damage.currentValue; } },
            { "salary", (EmployeeData x) => { return x.salary; } },
            { "distr", (EmployeeData x) => { return x.district.name; } },
            { "status", (EmployeeData x) => { return x.tempStatus; } },
        };

        sortingButtons = new Dictionary<string, Button>
        {
            { "class", classButton },
            { "name", nameButton },
            { "hp", hpButton },
            { "dmg", dmgButton },
            { "salary", salaryButton },
            { "distr", distrButton },
            { "status", statusButton },
        };
    }

    public void AttackClicked()
    {
        // With nothing chosen the click does nothing.
        if (charactersList.Count > 0)
        {
            // A local copy is captured by the callback, so the fight starts in the district chosen
            // at click time even if targetDistrict changes later.
            var dist = targetDistrict;
            NavigationBar.Instance.SetAlarm(dist.cityIndex, true);
            // Declared as null first so the callback can refer to its own transaction and
            // unregister it before the fight starts.
            CharacterMovementTransaction movementTransaction = null;
            movementTransaction = new CharacterMovementTransaction(charactersList, dist, (List<CharacterData> data) =>
            {
                City.RemoveMovementTransaction(movementTransaction);
                dist.fightingManager.StartFight(data);
            });
            City.RegisterMovementTransaction(movementTransaction);
            City.GetDistrictView(dist).HideAttackInterface();
            UIManager.Instance.CloseActiveWindow();
        }
    }
}
