/*
 * Backs a storage room with its own StorageModel, shown through a StorageView and registered with
 * the district's storage manager while the room is unlocked. All add and capacity queries go to
 * that model.
 */
using UnityEngine;

public class StorageRoom : RoomBehaviour
{
    StorageView storageView = new StorageView();
    StorageRoomData storageRoomData;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();
        // A fresh room, or a loaded one whose storage has no cells, gets a clone of its data with
        // a new StorageModel instead of keeping the existing one.
        if (!PersistanceManager.isLoadingFromSave || (room.GetRoomData() as StorageRoomData).storage.cells.Count == 0)
        {
            room.ResetRoomData((room.GetRoomData() as StorageRoomData).Clone());
        }
        storageRoomData = room.GetRoomData() as StorageRoomData;
        storageView.Setup(storageRoomData.storageViewConfig, storageRoomData.storage, room.gameObject);
    }

    public StorageRoomData GetStorageData()
    {
        return storageRoomData;
    }

    public void CleanStorage()
    {
        storageRoomData.storage.Clean();
    }

    public void CleanHeaviestRack()
    {
        storageRoomData.storage.CleanHeaviestRack();
    }

    public void CleanLighterRack()
    {
        storageRoomData.storage.CleanLighterRack();
    }

    public bool TryAddItem(StoragableType type, int count)
    {
        // Adding is all or nothing: with 4 free and a count of 5, nothing is stored and false is
        // returned. A count of 0 succeeds without the sound.
        if(storageRoomData.storage.GetAvailableStorageFor(type) >= count)
        {
            if(count>0)
            {
                AudioController.Play("Put", transform);
            }
            storageRoomData.storage.AddItem(type, count);
            return true;
        }
        return false;
    }

    public bool CanStoreItem(StoragableType type, int count)
    {
        return storageRoomData.storage.GetAvailableStorageFor(type) >= count;
    }

    protected override void OnEmployeeReachedRoomCell(int index)
    {
        base.OnEmployeeReachedRoomCell(index);
        room.GetPresentEmployees()[index].SetEmployeeState(CharacterState.Storing);
    }

    protected override void OnRoomLock()
    {
        
        // The storage is emptied before the model is removed from the district manager.
        storageRoomData.storage.Clean();
        room.district.storageManager.RemoveStorage(storageRoomData.storage);
    }

    protected override void OnRoomUnlock()
    {
        base.OnRoomUnlock();
        room.district.storageManager.AddStorage(storageRoomData.storage);
    }
}
