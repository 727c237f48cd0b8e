/*
 * Restores the stamina of employees in a room and sends them on once it is full. OnRoomBuild
 * caches the RestRoomData, a sound plays and the employee switches to Relaxing on reaching a cell,
 * and Update walks the present employees every frame. Below full stamina they gain rest and health
 * for the frame's game time. At full stamina they do one of three things: reset this room's
 * assignment if it is theirs, go to their last assignment, or go refill storage when that
 * assignment is a SellRoom whose cell is empty.
 */
using UnityEngine;
using System;

public class RestRoom : RoomBehaviour
{
    RestRoomData restRoomData;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

        restRoomData = room.GetRoomData() as RestRoomData;
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);

        AudioController.Play("Rest", transform.position);

        room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Relaxing);
    }

    void Update()
    {
        for (int i = 0; i < room.GetPresentEmployees().Count; i++)
        {
            Employee e = room.GetPresentEmployees()[i];
            if (e != null)
            {
                if (e.GetComponent<Employee>().HasFullStamina())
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
                    // Per-day rates, applied for the game time of this frame.
                    e.GetComponent<Employee>().Rest(restRoomData.restSpeed * TimeManager.deltaTime);
                    e.GetComponent<Fighter>().Heal(restRoomData.healSpeed * TimeManager.deltaTime);

                }
            }
        }
    }
}
