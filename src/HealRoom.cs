/*
 * Heals and rests employees in a room and sends them on once their health is full. OnRoomBuild
 * caches the HealRoomData, a sound plays and the employee switches to Healing on reaching a cell,
 * and Update walks the present employees every frame. Below full health they gain rest and health
 * for the frame's game time. At full health they do one of three things: reset this room's
 * assignment if it is theirs, go to their last assignment, or go refill storage when that
 * assignment is a SellRoom whose cell is empty.
 */
using UnityEngine;
using System;

public class HealRoom : RoomBehaviour
{
    HealRoomData healRoomData;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

        healRoomData = room.GetRoomData() as HealRoomData;
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);

        AudioController.Play("Rest", transform.position);

        room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Healing);
    }

    void Update()
    {
        for (int i = 0; i < room.GetPresentEmployees().Count; i++)
        {
            Employee e = room.GetPresentEmployees()[i];
            if (e != null)
            {
                if (e.GetComponent<Fighter>().HasFullHealth())
                {
                    if (room.GetAssignedEmployees().Contains(e))
                    {
                        e.GetComponent<Employee>().ResetAssignment();
                    }
                    else
                    {
                        if (e.GetCurrentAssignment() != null)
                        {
                            Room assignment = e.GetCurrentAssignment();
                            SellRoom sell = assignment.GetComponent<SellRoom>();
                            // CheckStorageBeforeGoingBack is true when the employee's cell in that
                            // SellRoom holds nothing.
                            if (sell != null && sell.CheckStorageBeforeGoingBack(assignment.GetAssignmentId(e)))
                            {
                                e.TryFullfillStorage();
                                // Returning ends this frame's pass, so later employees in the list
                                // wait for the next frame.
                                return;
                            }
                            else
                            {
                                e.GetComponent<Employee>().GoToLastAssignment();
                            }
                        }
                        else
                        {
                            e.GetComponent<Employee>().GoToLastAssignment();
                        }
                    }
                }
                else
                {
                    // Rates are per game day, applied for the game time of this frame.
                    e.GetComponent<Employee>().Rest(healRoomData.restSpeed * TimeManager.deltaTime);
                    e.GetComponent<Fighter>().Heal(healRoomData.healSpeed * TimeManager.deltaTime);
                }
            }
        }
    }
}
