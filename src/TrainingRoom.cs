/*
 * Gives experience to employees training in a room in repeated cycles. OnRoomBuild creates a
 * hidden progress bar and a progress value for each cell. Update then advances each present
 * employee's cycle by game time, and an empty slot hides its bar and restarts its cycle.
 */
using UnityEngine;

public class TrainingRoom : RoomBehaviour
{
    TrainingRoomData trainingRoomData;
    SlicedProgressBar[] progressBar;
    float[] currentTrainingProgress;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

        trainingRoomData = room.GetRoomData() as TrainingRoomData;

        currentTrainingProgress = new float[trainingRoomData.size];
        progressBar = new SlicedProgressBar[trainingRoomData.size];

        for (int i = 0; i < trainingRoomData.size; i++)
        {
            progressBar[i] = DecorBuilder.Instance.PlaceView("progressBar",room.GetRoomCell(i).gameObject).GetComponentInChildren<SlicedProgressBar>();
            progressBar[i].transform.localPosition = Vector3.up * 0.16f;
            progressBar[i].Setup(new Vector2(32, 3), Color.white);
            progressBar[i].gameObject.SetActive(false);
        }
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);

        room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Training);
    }

    void Update()
    {
        if(!room.IsBuilding())
        { 
            // The present-employee index doubles as the cell index into the progress arrays.
            for (int i = 0; i < room.GetPresentEmployees().Count; i++)
            {
                Employee e = room.GetPresentEmployees()[i];
                if (e != null)
                {
                    progressBar[i].gameObject.SetActive(true);
                    // Each frame adds game time / trainingTime. With trainingTime 4 and 0.5 per
                    // frame, eight frames reach exactly 1.0, which is not above 1, so experience
                    // arrives on the ninth frame at 1.125.
                    currentTrainingProgress[i] += (TimeManager.deltaTime) / trainingRoomData.trainingTime;
                    progressBar[i].SetProgress(currentTrainingProgress[i]);
                    if (currentTrainingProgress[i] > 1)
                    {
                        e.GainExperience("training");
                        currentTrainingProgress[i] = 0;
                        e.CheckFatigueLevel();
                    }
                }
                else
                {
                    progressBar[i].gameObject.SetActive(false);
                    currentTrainingProgress[i] = 0;
                }
            }
        }
    }
}
