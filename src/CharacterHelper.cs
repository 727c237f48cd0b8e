/*
 * Derives a display status for an employee: the four state-machine states take precedence, and
 * only an employee in none of them is classed by the type of room data behind its current
 * assignment. The second method maps that status to a localized label.
 */
using System;
using UnityEngine;

public class CharacterHelper {

	public static CharacterStatus GetCharacterStatus (Employee employee) {
		CharacterStateMachine csm = employee.GetComponent<CharacterStateMachine>();
		if (csm.GetCurrentState () == CharacterState.Fighting) {
			return CharacterStatus.FIGHTING;
		} else if (csm.GetCurrentState () == CharacterState.Relaxing) {
			return CharacterStatus.RESTING;
		} else if (csm.GetCurrentState () == CharacterState.Healing) {
			return CharacterStatus.HEALING;
		} else if (csm.GetCurrentState () == CharacterState.Training) {
			return CharacterStatus.TRAINING;
		} else {
			if (employee.HasAssignment()) {
				// The exact runtime type is compared, so a subclass of either room data type falls
				// through to FREE.
				Type roomDataType = employee.GetCurrentAssignment().GetRoomData().GetType();
				if (roomDataType == typeof(ProductionRoomData)) {
					return CharacterStatus.PRODUCING;
				} else if (roomDataType == typeof(SellRoomData)) {
					return CharacterStatus.SELLING;
				} else {
					return CharacterStatus.FREE;
				}
			} else {
				return CharacterStatus.FREE;
			}
		}
	}

	public static string GetCharacterStatusName (Employee employee) {
		CharacterStatus cs = GetCharacterStatus(employee);
		switch (cs) {
			case CharacterStatus.TRAINING:
				return "status_training".Localize();
			case CharacterStatus.FIGHTING:
				return "status_fighting".Localize();
			case CharacterStatus.RESTING:
				return "status_resting".Localize();
			case CharacterStatus.HEALING:
				return "status_healing".Localize();
			case CharacterStatus.PRODUCING:
				return "status_producing".Localize();
			case CharacterStatus.SELLING:
				return "status_selling".Localize();
			case CharacterStatus.FREE:
				return "status_free".Localize();
			// Any value not listed also gets the free label.
			default:
				return "status_free".Localize();
		}
	}
}
