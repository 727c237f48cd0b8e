/*
 * Runs a selling room where each cell holds stock brought by its employee and sells it one unit at
 * a time to the room's single junkie. OnRoomBuild sizes the per-cell progress, animation,
 * progress-bar and storage arrays, and it must run before Update. An arriving employee unloads
 * into the cell's storage. Once the junkie has reached the room, the selling cell fills a progress
 * bar, processes the price as a transaction through Profile and hands the unit over. The chosen
 * item type and the junkie state are single fields shared by every cell. Assignment changes and,
 * while the room is unlocked, upgrade changes ask the district to recheck its junkie count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SellRoom : RoomBehaviour
{
    SlicedProgressBar[] progressBar;
    StorageModel[] localStorage;
    StorageView[] storageView;
    float[] currentSellProgress;
    bool[] isSellingAnimationPlaying;
    SellRoomData sellRoomData;
    /// <summary>
    /// Cleared here after a sale or when an employee leaves a cell; every selling step below
    /// requires it to be set.
    /// </summary>
    public Junkie junkie;
    bool junkieReachedTarget = false;
    StoragableType currentSellType;
    /// <summary>
    /// Index into sellPrice for currentSellType, kept as the item type minus one.
    /// </summary>
    int currentIntSellType;

    void Update()
    {
        if(!room.IsBuilding())
        { 
            for (int i = 0; i < sellRoomData.size; i++)
            {
                if (room.HasEmployeePresent(i))
                {
                    Sell(i);
                }
            }
        }
    }

    public SellRoomData GetRoomData()
    {
        return sellRoomData;
    }

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

        sellRoomData = room.GetRoomData() as SellRoomData;
        currentSellProgress = new float[sellRoomData.size];
        progressBar = new SlicedProgressBar[sellRoomData.size];
        localStorage = new StorageModel[sellRoomData.size];
        storageView = new StorageView[sellRoomData.size];
        isSellingAnimationPlaying = new bool[sellRoomData.size];

        for (int i = 0; i < sellRoomData.size; i++)
        {
            progressBar[i] = DecorBuilder.Instance.PlaceView("progressBar", room.GetRoomCell(i).gameObject).GetComponentInChildren<SlicedProgressBar>();
            progressBar[i].transform.localPosition = Vector3.up * 0.16f;
            progressBar[i].Setup(new Vector2(32, 3), Color.white);
            progressBar[i].gameObject.SetActive(false);

            localStorage[i] = new StorageModel();
            localStorage[i].Setup(sellRoomData.storageViewConfig.storageSettings);

            storageView[i] = new StorageView();
            storageView[i].Setup(sellRoomData.storageViewConfig, localStorage[i], room.GetRoomCell(i).gameObject);
        }
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);

        room.district.CheckJunkieQuantity();
        Employee employee = room.GetPresentEmployees()[index];
        StorageModel employeeStorage = employee.GetStorage();
        if (employeeStorage.GetTotalCount()>0)
        {
            // grab all stuff
            for (int i = 0;i<4;i++)
            {
                // Item types 1 to 4 are moved. Each moves min(cell free space, carried count), so
                // 3 free and 5 carried moves 3 and leaves 2 with the employee.
                StoragableType type = (StoragableType)(i+1);
                int producedStuff = Mathf.Min(localStorage[index].GetAvailableStorageFor(type), employeeStorage.GetCount(type));
                employeeStorage.RemoveItem(type, producedStuff);
                localStorage[index].AddItem(type, producedStuff);
            }
        }
        room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Working);
    }

    /// <summary>
    /// Adds each assigned employee's current sellability to the room's base value; employees at 0.4
    /// and 0.6 with a base of 0.2 give 1.2.
    /// </summary>
    public float GetTotalSellability(int i)
    {
        float sellability = 0;
        foreach (Employee e in GetRoom().GetAssignedEmployees())
        {
            if (e)
            {
                sellability += e.GetEmployeeData().sellability.currentValue;
            }
        }
        return sellability + GetRoomData().sellability;
    }

    public void OnJunkieReachedRoom()
    {
        // The arrival flag is set only while a junkie is attached, so a call with none does
        // nothing.
        if(junkie)
        {
            junkieReachedTarget = true;
        }
    }

    public Vector3 SellSpot()
    {
        // The junkie's target point sits 0.1 units left of the first cell's character position.
        return room.GetRoomCell(0).CharacterPosition() - Vector3.right * 0.1f;
    }

    protected override void OnEmployeeAssignesToRoomCell(int index)
    {
        base.OnEmployeeAssignesToRoomCell(index);
        room.district.CheckJunkieQuantity();
    }

    protected override void OnEmployeeDisassignesFromRoomCell(int index)
    {
        base.OnEmployeeDisassignesFromRoomCell(index);

        // A leaving employee drops the waiting junkie and resets that cell's progress; clearing
        // the flag means a later junkie must arrive anew.
        if (junkie)
        {
            progressBar[index].gameObject.SetActive(false);
            junkieReachedTarget = false;
            currentSellProgress[index] = 0;
            junkie.OnDealerLeavesRoom();
            junkie = null;
        }
    }

    /// <summary>
    /// Blocks Sell for cell i for two seconds of Unity scaled time while the sell animation plays.
    /// </summary>
    IEnumerator SellCoroutine(int i)
    {
        isSellingAnimationPlaying[i] = true;
        yield return new WaitForSeconds(2);
        isSellingAnimationPlaying[i] = false;

    }

    void Sell(int i)
    {
        if(!isSellingAnimationPlaying[i])
        { 
            if (localStorage[i].GetTotalCount()>0)
            {
                if(junkie)
                { 
                    if (junkieReachedTarget)
                    {
                        // Progress grows by game time × (employee sellability + room sellability).
                        // At a total of 1 and 0.25 per frame, it reaches 1.0 after four frames,
                        // and the fifth frame completes the sale.
                        if (currentSellType != StoragableType.Empty && currentSellProgress[i] < 1)
                        {
                            progressBar[i].gameObject.SetActive(true);
                            currentSellProgress[i] += TimeManager.deltaTime * (room.GetPresentEmployees()[i].GetEmployeeData().GetSellability() + GetRoomData().sellability);
                            progressBar[i].SetProgress(currentSellProgress[i]);
                        }
                        else
                        {
                            // With no type chosen, this branch only picks one from the cell's
                            // stock below.
                            progressBar[i].gameObject.SetActive(false);
                            // A cell sells the chosen type only while it holds one; otherwise it
                            // chooses again from its own stock.
                            if (currentSellType != StoragableType.Empty && localStorage[i].GetCount(currentSellType) > 0)
                            {
                                // If the transaction fails, progress stays at or above 1, so the
                                // sale is retried every frame.
                                if(Profile.Instance.TryProcessTransaction(sellRoomData.sellPrice[currentIntSellType],false))
                                {
                                    // sell
                                    room.GetPresentEmployees()[i].GetComponent<Character2dAnimator>().Trigger("Sell");
                                    room.GetPresentEmployees()[i].GainExperience("sell");
                                    StartCoroutine(SellCoroutine(i));

                                    localStorage[i].RemoveItem(currentSellType, 1);
                                    currentSellType = StoragableType.Empty;

                                    StatisticsTracker.TrackEvent(BasementEventType.DrugSell, 1);
                                    junkie.Buy();
                                    junkie = null;
                                    junkieReachedTarget = false;
                                    // The price is read before currentIntSellType is zeroed two
                                    // lines later, so this order must stay.
                                    NotificationManager.ShowNotification("+" + sellRoomData.sellPrice[currentIntSellType], transform.position, Color.green, false);
                                    NavigationBar.Instance.OnProductSell(room.district.cityIndex, sellRoomData.sellPrice[currentIntSellType]);
                                    currentIntSellType = 0;
                                    currentSellProgress[i] = 0;
                                }
                            }
                            // After a sale, with nothing chosen or with a type this cell lacks,
                            // picks the type of this cell's next stocked storage cell to sell.
                            StorageCell c = localStorage[i].GetUnemptyCell();
                            if (c != null)
                            {
                                currentSellType = c.itemType;
                                currentIntSellType = (int)c.itemType - 1;
                            }
                            room.GetPresentEmployees()[i].CheckFatigueLevel();
                        }
                    }
                }
                else
                {
                    // Without a junkie, the stocked employee waits and only has its fatigue
                    // checked.
                    room.GetPresentEmployees()[i].CheckFatigueLevel();
                }
            }
            else
            {
                // An empty cell sends its employee to refill storage.
                room.GetPresentEmployees()[i].TryFullfillStorage();
            }
        }
    }

    /// <summary>
    /// True when cell i holds nothing; heal and rest rooms use it to decide whether an employee
    /// refills storage before returning.
    /// </summary>
    public bool CheckStorageBeforeGoingBack(int i)
    {
        return localStorage[i].GetTotalCount() == 0;
    }

    protected override void OnRoomLock()
    {
        base.OnRoomLock();
        // Unsubscribing on lock pairs with the subscription on unlock, so alternating lock and
        // unlock never stacks handlers.
        GetRoomData().OnUpgradesChanged -= OnUpgradeChanged;
    }

    void OnUpgradeChanged()
    {
        room.district.CheckJunkieQuantity();
    }

    protected override void OnRoomUnlock()
    {
        base.OnRoomUnlock();
        GetRoomData().OnUpgradesChanged += OnUpgradeChanged;
    }
}
