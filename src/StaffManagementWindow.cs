/*
 * Lists the player's employees in a table that can be sorted by nine columns. Open builds
 * staffList from EmployeeManager and sorts it by the last key. Sort reorders the list through
 * BaseManagementWindow.SortBy, rebuilds every row and highlights the sorted column. Because Close
 * marks the window as just opened, reopening keeps the last sort direction.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;


public class StaffManagementWindow : BaseManagementWindow
{
    [SerializeField] private Button classButton;

    [SerializeField] private Button nameButton;

    [SerializeField] private Button hpButton;

    [SerializeField] private Button dmgButton;

    [SerializeField] private Button prodButton;

    [SerializeField] private Button sellButton;

    [SerializeField] private Button salaryButton;

    [SerializeField] private Button distrButton;

    [SerializeField] private Button statusButton;

    private Dictionary<string, Func<EmployeeData, object>> sortingDelegates;

    private Dictionary<string, Button> sortingButtons;

    protected override void Awake()
    {
        base.Awake();
        // Keys match sortingButtons and the row highlight keys. "hp" reads the live Fighter health
        // through the employee's character, and PrepareData keeps only employees that have a
        // character. "status" reads the text PrepareData stored.
        sortingDelegates = new Dictionary<string, Func<EmployeeData, object>>()
        {
            { "class", (x) => {return x.characterType; } },
            { "name", (x) => {return StoryGenerator.Instance.GetNameByID(x.nameID); } },
            { "hp", (x) => {return x.district.characterManager.GetCharacter(x).GetComponent<Fighter>().Health; } },
            { "dmg", (x) => {return x.damage.currentValue; } },
            { "prod", (x) => {return x.productivity.currentValue; } },
            { "sell", (x) => {return x.sellability.currentValue;  } },
            { "salary", (x) => {return x.salary; } },
            { "distr", (x) => {return x.district.name; } },
            { "status", (x) => {return x.tempStatus; } }
        };

        sortingButtons = new Dictionary<string, Button>()
        {
            { "class", classButton },
            { "name", nameButton },
            { "hp", hpButton },
            { "dmg", dmgButton },
            { "prod", prodButton },
            { "sell", sellButton },
            { "salary", salaryButton },
            { "distr", distrButton },
            { "status", statusButton }
        };
    }

    public void Show()
    {
        UIManager.Instance.ToggleWindow<StaffManagementWindow>();
    }

	

    public void Sort(string sortTag)
    {
        // staffList must be filled first; Open prepares it before sorting.
        staffList = base.SortBy<EmployeeData>(sortTag, staffList, sortingDelegates, sortingButtons);

        UpdateListView();
        foreach (IUIContainerItem item in container.items)
        {
            (item as StaffMangementInfoItem).Highlight(sortTag);
        }
    }

    /// <summary>
    /// Keeps employees whose character exists, has an Employee component and is not leaving the
    /// basement. It stores each one's status name in tempStatus for display and sorting.
    /// </summary>
    private List<EmployeeData> PrepareData()
    {
        List<EmployeeData> prepData = new List<EmployeeData>();
        foreach (EmployeeData data in EmployeeManager.GetAllEmployees())
        {
            Character c = data.district.characterManager.GetCharacter(data);
            if (c != null)
            {
                Employee e = c.GetComponent<Employee>();
                if (e != null && !e.IsLeavingBasement())
                {
                    data.tempStatus = CharacterHelper.GetCharacterStatusName(e);

                    prepData.Add(data);
                }
            }
        }
        return prepData;
    }

    public override void UpdateListView()
    {
        base.UpdateListView();
        foreach (EmployeeData item in staffList)
        {
            container.CreateItem(item, itemPrefab);
        }
    }

    public override void Open()
    {
        base.Open();

        staffList = PrepareData();
        // After a Close, sorting by lastSort keeps the direction the list had before.
        Sort(lastSort);

    }

}
