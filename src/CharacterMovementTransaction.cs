/*
 * Moves a group of characters to a target district. Each character first leaves its basement. When
 * every character from one origin district has left, a truck drives from that district to the
 * target. The callback receives the full list only after the trucks from all origins have arrived.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMovementTransaction {

    private Action<List<CharacterData>> transporterReachedTargetCallback;
    private District targetDistrict;
    private List<CharacterData> data;
    List<District> origins;
    Dictionary<District, int> leavingCounts;

    int leavingTruckCount;

    /// <summary>
    /// Counts characters per origin. For example, two characters from district A and one from
    /// district B give counts A=2 and B=1 and a leavingTruckCount of 2, so two trucks are sent.
    /// </summary>
    public CharacterMovementTransaction(List<CharacterData> d, District dist, Action<List<CharacterData>> callback) {
        data = d;
        targetDistrict = dist;
        transporterReachedTargetCallback = callback;
        leavingCounts = new Dictionary<District, int>();
        origins = new List<District>();

        foreach (CharacterData charData in data) {
            charData.origin = charData.district;
            if (!origins.Contains(charData.origin)) {
                origins.Add(charData.origin);
                leavingCounts.Add(charData.origin, 0);
            }
            leavingCounts[charData.origin]++;
            Character character = charData.district.characterManager.GetCharacter(charData);

            character.GetComponent<Employee>().LeaveBasement(OnOffenderLeavesBasement); // Tell them they should leave the basement

            character.GetComponent<Employee>().enabled = false; // Stop them from doing other stuff while transporting
        }
        leavingTruckCount = origins.Count;
    }

    /// <summary>
    /// Runs once for each character that leaves. The character is removed from its district's
    /// manager, and the truck for an origin is created only when that origin's count reaches zero.
    /// </summary>
    void OnOffenderLeavesBasement(CharacterData cdata) {
        cdata.district.characterManager.RemoveCharacter(cdata);
        leavingCounts[cdata.origin]--;
        if (leavingCounts[cdata.origin] == 0) { // All leaving from this district, so trigger a truck
            TruckView transporter = City.CreateTruck("offender_car").truckView;
            transporter.transform.position = City.GetDistrictView(cdata.origin).transform.position;
            transporter.MoveTo(City.GetDistrictView(targetDistrict).transform.position.x);
            transporter.OnTargetReached += delegate () {
                    leavingTruckCount--;
                    if (leavingTruckCount == 0) {
                        transporterReachedTargetCallback.Invoke(data);
                    }

                    transporter.Remove();
                };
        }
    }
}
