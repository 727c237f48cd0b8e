/*
 * Turns each occupied cell of a production room into a stream of products. OnRoomBuild sizes the
 * per-cell progress, progress-bar, local-storage and storage-view arrays by the room's size, and
 * it must run before Update, which indexes them. Each frame, an occupied cell advances its
 * progress while the district has space for the product. A finished unit goes into the cell's
 * local storage, and once that storage is full its contents move to the present employee, who then
 * tries to clear its own storage. Without district space, a throttled warning is raised instead.
 */
using UnityEngine;

public class ProductionRoom : RoomBehaviour
{
    SlicedProgressBar[] progressBar;
    StorageModel[] localStorage;
    StorageView[] storageView;
    float[] currentProductionProgress;
    ProductionRoomData productionRoomData;
    /// <summary>
    /// Game time since the last no-space warning, shared by every cell; each blocked cell adds its
    /// frame time, so several blocked cells reach the one-second threshold sooner.
    /// </summary>
    float timeSinceLastNotification = 0;

    void Update()
    {
        if(!room.IsBuilding())
        { 
            for (int i = 0; i < productionRoomData.size; i++)
            {
                if (room.HasEmployeePresent(i))
                {
                    progressBar[i].gameObject.SetActive(true);
                    Produce(i);
                }
                else
                {
                    progressBar[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Sums the productivity of every non-null assigned employee and scales it by the room's rate;
    /// for example, rate 0.5 with productivities 1 and 1.5 gives 1.25.
    /// </summary>
    public float GetTotalProduction()
    {
        float prod = 0;
        foreach (Employee e in room.GetAssignedEmployees())
        {
            if(e!= null)
            {
                prod += e.GetEmployeeData().GetProductivity();
            }
        }
        return productionRoomData.productionRate * prod;
    }

    public ProductionRoomData GetRoomData()
    {
        return productionRoomData;
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);

        // Only when TryClearStorage returns false does the employee start working here, and the
        // cell's storage is checked at once in case it is already full.
        if (!room.GetPresentEmployees()[index].TryClearStorage())
        {
            room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Working);
            CheckLocalStorage(index);
        }
    }

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();
        NavigationBar.Instance.UpdateCell(room.GetRoomCell(0));

        productionRoomData = room.GetRoomData() as ProductionRoomData;
        currentProductionProgress = new float[productionRoomData.size];
        progressBar = new SlicedProgressBar[productionRoomData.size];
        localStorage = new StorageModel[productionRoomData.size];
        storageView = new StorageView[productionRoomData.size];

        for (int i = 0; i < productionRoomData.size; i++)
        {
            progressBar[i] = DecorBuilder.Instance.PlaceView("progressBar", room.GetRoomCell(i).gameObject).GetComponentInChildren<SlicedProgressBar>();
            progressBar[i].transform.localPosition = Vector3.up * 0.16f;
            progressBar[i].Setup(new Vector2(32, 3), Color.white);

            localStorage[i] = new StorageModel();
            localStorage[i].Setup(productionRoomData.storageViewConfig.storageSettings);

            storageView[i] = new StorageView();
            storageView[i].Setup(productionRoomData.storageViewConfig, localStorage[i], room.GetRoomCell(i).gameObject);
        }
    }

    void Produce(int i)
    {
        if(room.district.storageManager.GetAvailableSpace(productionRoomData.productionType) > 0)
        {
            // Progress grows by rate × employee productivity × game time. With rate 0.5,
            // productivity 1 and 0.25 per frame, it reaches 1.0 after eight frames, and the ninth
            // frame stores the unit and resets progress to zero.
            if(currentProductionProgress[i] < 1)
            {
                currentProductionProgress[i] += productionRoomData.productionRate * room.GetPresentEmployees()[i].GetEmployeeData().GetProductivity() * TimeManager.deltaTime; 
            }
            else
            {
                StoreProduct(i);
                currentProductionProgress[i] = 0;
            }
            progressBar[i].SetProgress(currentProductionProgress[i]);
        }
        else
        {
            if(timeSinceLastNotification >= 1)
            {
                NotificationManager.AddInteractiveNotification(new TimerInteractiveNotification("alarm", "no_space_notification".Localize(), 0.1f, NotificationStyle.Warning, () => { CameraController.Instance.MoveToDistrict(room.district.cityIndex);}));
                timeSinceLastNotification = 0;
            }
            else
            {
                timeSinceLastNotification += TimeManager.deltaTime;
            }
            // The waiting employee still has its fatigue checked while production is blocked.
            room.GetPresentEmployees()[i].CheckFatigueLevel();
        }
    }

    void StoreProduct(int i)
    {
        StorageModel s = localStorage[i];

        // When the cell has no room, nothing is added, yet Produce still resets progress to zero
        // afterward.
        if (s.GetAvailableStorageFor(productionRoomData.productionType) > 0)
        {
            AudioController.Play("Produce", transform);

            s.AddItem(productionRoomData.productionType, 1);
            room.GetPresentEmployees()[i].GainExperience("produce");
        }

        CheckLocalStorage(i);
    }

    void CheckLocalStorage(int i)
    {
        StorageModel s = localStorage[i];

        // Hands off only when the cell is full for the product. It moves min(cell count, employee
        // free space), so with 5 stored and 3 free, 3 move and 2 remain.
        if (s.GetAvailableStorageFor(productionRoomData.productionType) == 0)
        {
            Employee employee = room.GetPresentEmployees()[i];
            StorageModel employeeStorage = employee.GetStorage();
            int storageSpace = employeeStorage.GetAvailableStorageFor(productionRoomData.productionType);
            int producedStuff = s.GetCount(productionRoomData.productionType);
            int itemsToMove = Mathf.Min(producedStuff,storageSpace);
            employeeStorage.AddItem(productionRoomData.productionType, itemsToMove);
            s.RemoveItem(productionRoomData.productionType, itemsToMove);
            employee.TryClearStorage();
        }
    }
}
