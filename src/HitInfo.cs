/*
 * Carries one hit's damage amount, hit type and the attacking Fighter.
 */
using UnityEngine;

public struct HitInfo {
	public float hitPoints;
	public HitType hitType;
	public Fighter sender;

	public HitInfo(float hp, HitType hType, Fighter hSender) {
		hitPoints = hp;
		sender = hSender;
		hitType = hType;
	}
}
