/*
 * Maps each CharacterData to its Character view in the scene, so code holding only the data can
 * find, filter, remove or snapshot characters. Removal also clears a matching selection, destroys
 * the game object and saves; GetCurrentCharacterData builds the saved form of every character that
 * is neither a citizen nor a junkie.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager {
    Dictionary<CharacterData, Character> characterViews;

    public CharacterManager() {
        characterViews = new Dictionary<CharacterData, Character>();
    }

    /// <summary>
    /// Dictionary.Add throws if the same data object is already registered.
    /// </summary>
    public void AddCharacter(Character character) {
        characterViews.Add(character.GetData(), character);
    }

    public Character GetCharacter(CharacterData data) {
        if (characterViews.ContainsKey(data)) {
            return characterViews[data];
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Collects the T component of every registered character that has one and skips characters
    /// without it.
    /// </summary>
    public List<T> GetCharacters<T>() {
        List<T> characterScriptsOfType = new List<T>();
        foreach (Character view in characterViews.Values) {
            if (view.GetComponent<T>() != null) {
                characterScriptsOfType.Add(view.GetComponent<T>());
            }
        }
        return characterScriptsOfType;
    }

    public void RemoveCharacter(CharacterData data) {
        if (characterViews.ContainsKey(data)) {
            Character characterView = characterViews[data];
            // The selection is cleared first, so it does not keep pointing at the object destroyed
            // below.
            if (SelectionManager.GetCurrentSelection() == characterView.GetComponent<ISelectable>()) {
                SelectionManager.ResetCurrentSelection();
            }

            characterViews.Remove(data);
            UnityEngine.Object.Destroy(characterView.gameObject);
            PersistanceManager.Save();
        }
    }

    /// <summary>
    /// charData and charAssignments are filled together, so index i of each describes the same
    /// character; -1 marks a character with no Employee or no current assignment.
    /// </summary>
    public BasementCharacterData GetCurrentCharacterData() {
        BasementCharacterData data = new BasementCharacterData();
        foreach (CharacterData charData in characterViews.Keys) {
            if (charData.characterType != CharacterType.Citizen && charData.characterType != CharacterType.Junkie) {
                data.charData.Add(charData);
                Employee emp = characterViews[charData].GetComponent<Employee>();
                if (emp != null && emp.HasAssignment()) {
                    data.charAssignments.Add(emp.GetCurrentAssignment().GetSpace(emp).id);
                }
                else {
                    data.charAssignments.Add(-1);
                }    
            }
        }
        return data;
    }
}
