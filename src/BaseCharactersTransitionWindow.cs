/*
 * Base for windows that list employees who can be moved to a target district, with sorting, bulk
 * selection and a list of chosen characters. Open and SetTargetDistrict both run InitWindow, which
 * rebuilds staffList from EmployeeManager through IsEmployeeAvailable and sorts it by lastSort.
 * Sort rebuilds the rows, and rows restored as selected report back through AddOffender in
 * subclasses. Subclasses must fill sortingDelegates and sortingButtons before any Sort runs. Close
 * clears the tempSelection marks on all listed employees.
 */
using System;
using System.Collections.Generic;

using Torretix.UI;

using UnityEngine;
using UnityEngine.UI;

public class BaseCharactersTransitionWindow : BaseManagementWindow
{
    [SerializeField]
    protected Button classButton;
    [SerializeField]
    protected Button nameButton;
    [SerializeField]
    protected Button hpButton;
    [SerializeField]
    protected Button dmgButton;
    [SerializeField]
    protected Button distrButton;
    [SerializeField]
    protected Button statusButton;

    [SerializeField]
    protected Button actionButton;

    /// <summary>
    /// Employees whose district is this one are left out of the list.
    /// </summary>
    protected District targetDistrict;

    /// <summary>
    /// Characters chosen so far; reset on every list rebuild and refilled by row selection.
    /// </summary>
    protected List<CharacterData> charactersList;

    protected Dictionary<string, Func<EmployeeData, object>> sortingDelegates;
    protected Dictionary<string, Button> sortingButtons;

    public override void Open()
    {
        base.Open();
        InitWindow();
    }

    public override void Close()
    {
        // Clearing the marks stops the next opening from restoring this selection, since rows
        // re-select employees whose tempSelection is still set.
        foreach (var employee in staffList)
        {
            employee.tempSelection = false;
        }

        base.Close();
    }

    public override void UpdateListView()
    {
        base.UpdateListView();

        // Reset before rows are created, because each row's Setup re-selects employees marked
        // tempSelection and a subclass row such as AttackWindowItem adds them again; without the
        // reset they would be listed twice.
        charactersList = new List<CharacterData>();

        foreach (var employee in staffList)
        {
            container.CreateItem(employee, itemPrefab);
        }
    }

    public void SetTargetDistrict(District district)
    {
        targetDistrict = district;
        InitWindow();
    }

    public void Sort(string sortTag)
    {
        staffList = SortBy<EmployeeData>(sortTag, staffList, sortingDelegates, sortingButtons);

        UpdateListView();

        // Every item is cast to BaseCharactersTransitionWindowItem, and sortTag must be a key in
        // its highlightImages.
        foreach (var item in container.items)
        {
            var bci = item as BaseCharactersTransitionWindowItem;
            bci.Highlight(sortTag);
        }
    }

    public void AddOffender(CharacterData data)
    {
        charactersList.Add(data);
        // The action button is enabled only while at least one character is chosen.
        actionButton.interactable = (charactersList.Count > 0);
    }

    public void RemoveOffender(CharacterData data)
    {
        charactersList.Remove(data);
        actionButton.interactable = (charactersList.Count > 0);
    }

    public void SelectAll()
    {
        AudioController.Play("Open");

        foreach (var item in container.items)
        {
            var bci = item as BaseCharactersTransitionWindowItem;

            // Select toggles, so only unselected rows are touched here; SelectNone does the
            // reverse.
            if (!bci.IsSelected)
            {
                bci.Select();
            }
        }
    }

    public void SelectNone()
    {
        AudioController.Play("Open");

        foreach (var item in container.items)
        {
            var bci = item as BaseCharactersTransitionWindowItem;

            if (bci.IsSelected)
            {
                bci.Select();
            }
        }
    }

    public void SelectFree()
    {
        AudioController.Play("Open");

        foreach (var item in container.items)
        {
            var bci = item as BaseCharactersTransitionWindowItem;

            if (!bci.IsSelected)
            {
                // Only unselected rows whose live status is FREE or TRAINING get selected; rows
                // that are already selected stay selected.
                if (bci.CharacterStatus == CharacterStatus.FREE || bci.CharacterStatus == CharacterStatus.TRAINING)
                {
                    bci.Select();
                }
            }
        }
    }

    private void InitWindow()
    {
        // Order matters: the list is reset, the data rebuilt, and Sort recreates rows that may
        // re-add chosen characters; the button state is then read from the resulting count.
        charactersList = new List<CharacterData>();
        staffList = PrepareData();
        Sort(lastSort);
        actionButton.interactable = charactersList.Count > 0;
    }

    private List<EmployeeData> PrepareData()
    {
        List<EmployeeData> availableEmployees = new List<EmployeeData>();

        var empList = EmployeeManager.GetAllEmployees();

        foreach (var emp in empList)
        {
            if (IsEmployeeAvailable(emp))
            {
                // IsEmployeeAvailable has already checked that this lookup is non-null.
                Character character = emp.district.characterManager.GetCharacter(emp);
                if (character != null)
                {
                    Employee eComponent = character.GetComponent<Employee>();
                    // The status name is stored on the data so the "status" sort and the row text
                    // can use it.
                    emp.tempStatus = CharacterHelper.GetCharacterStatusName(eComponent);
                    availableEmployees.Add(emp);
                }
            }
        }

        return availableEmployees;
    }

    private bool IsEmployeeAvailable(EmployeeData employee)
    {
        // All must hold: the employee has a scene character, is not in the target district, is not
        // leaving the basement, has no OffenderAI component, and its district is not fighting. The
        // first check short-circuits, which guards the later GetCharacter calls against null.
        return
            employee.district.characterManager.GetCharacter(employee) != null &&
            employee.district != targetDistrict &&
            !employee.district.characterManager.GetCharacter(employee).GetComponent<Employee>().IsLeavingBasement() &&
            employee.district.characterManager.GetCharacter(employee).GetComponent<OffenderAI>() == null &&
            !employee.district.fightingManager.IsFighting();
    }
}
