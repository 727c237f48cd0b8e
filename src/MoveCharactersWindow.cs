/*
 * Moves selected characters into a target district. Awake fills the sort-key and sort-button
 * tables the base window uses, adding productivity and sell columns. MoveClicked wraps the chosen
 * characters in a movement transaction registered with the city. When that transaction completes,
 * its callback spawns each arriving character, fades it in, toggles the basement entrance door
 * and, if a fight is running, adds it as a defender.
 */
using System;
using System.Collections.Generic;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class MoveCharactersWindow : BaseCharactersTransitionWindow
{
	[SerializeField] private Button prodButton;
	[SerializeField] private Button sellButton;

	protected override void Awake()
	{
		base.Awake();
		sortingDelegates = new Dictionary<string, Func<EmployeeData, object>>
		{
			{ "class",  (x) => x.characterSkin },
			{ "name",   (x) => 
				 StoryGenerator.Instance.GetNameByID(x.nameID) },
			{ "hp",		x => x.district.characterManager.GetCharacter(x).GetComponent<Fighter>().Health},
			{ "dmg",	x => x.damage.currentValue},
			{ "prod",	x => x.productivity.currentValue},
			{ "sell",   x => x.sellability.currentValue},
			{ "distr",  x => x.district.name},
			{ "status",  x => x.tempStatus}
		};
		
		sortingButtons = new Dictionary<string, Button>
		{
			{ "class",    classButton }, 
			{ "name",     nameButton }, 
			{ "hp", 	hpButton}, 
			{ "dmg", 	dmgButton}, 
			{ "prod",	prodButton}, 
			{ "sell",  	sellButton}, 
			{ "distr",  distrButton }, 
			{ "status",   statusButton }
		};

	}
	public void MoveClicked()
	{
		// With an empty selection nothing happens and the window stays open.
		if (charactersList.Count > 0)
		{
			District dist = targetDistrict;
			CharacterMovementTransaction movementTransaction = null;
			// The variable is declared as null first so the lambda can capture it and remove its
			// own transaction after the arrivals are placed.
			movementTransaction = new CharacterMovementTransaction(charactersList, dist, (data) =>
			{
				foreach (CharacterData d in data)
				{
					GameObject character = CharacterFactory.SpawnImmediate(dist, d.characterType, false);
					character.GetComponent<Character>().Setup(dist, d);
					EffectsManager.Appear(character.GetComponent<Character2dAnimator>().GetView(), 0.3f);

					dist.basement.GetEntranceCell().ToggleDoor();
					
					
					if (dist.fightingManager.IsFighting())
					{
						dist.fightingManager.AddDefender(character.GetComponent<Fighter>());
					}
				}
				// Removed once the arrivals are set up, so the save that it runs keeps them.
				City.RemoveMovementTransaction(movementTransaction);
			});
			City.RegisterMovementTransaction(movementTransaction);
			City.GetDistrictView(dist).HideAttackInterface();
			UIManager.Instance.CloseActiveWindow();
		}
	}
}
