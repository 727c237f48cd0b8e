using System.Collections.Generic;

public class StorageManager 
{
    List<StorageModel> storages;
    private int[] reservation = new int[4];

    public StorageManager()
    {
        storages = new List<StorageModel>();
    }

    public void AddStorage(StorageModel storage)
    {
        storages.Add(storage);
    }

    public void RemoveStorage(StorageModel storage)
    {
        storages.Remove(storage);
    }

    /// <summary>
    /// Adds the load per type slot to the reservation; load must hold at least four entries, and
    /// each slot's goods are then held back from GetCount.
    /// </summary>
    public void RegisterPlannedTransaction(int[] load)
    {
        for (int i = 0; i < reservation.Length; i++)
        {
            reservation[i] += load[i];
        }
    }

    public void DeregisterPlannedTransaction(int[] load)
    {
        for (int i = 0; i < reservation.Length; i++)
        {
            reservation[i] -= load[i];
        }
    }

    public bool TryAddItem(StoragableType type, int count)
    {
        // Fills stores in the order they were added, passing the leftover on; false means some
        // goods did not fit, though whatever fit stays added.
        foreach (var storage in storages)
        {            
            count = storage.AddItem(type, count);
            if (count == 0)
                return true;
        }
        return false;
    }

    public int GetTotalCount()
    {
        int count = 0;
        foreach (var storage in storages)
        {   
            count += storage.GetTotalCount();
        }
        return count;
    }

    public int GetFreeSpace()
    {
        int count = 0;
        foreach (var storage in storages)
        {
            count += storage.GetFreeSpace();
        }
        return count;
    }

    public int GetCapacity()
    {
        int count = 0;
        foreach (var storage in storages)
        {
            count += storage.GetCapacity();
        }
        return count;
    }

    public int GetAvailableSpace(StoragableType type)
    {
        int count = 0;
       
        foreach (var storage in storages)
        {
            count += storage.GetAvailableStorageFor(type);
        }
        return count;
    }

    public bool TryGetReservedItem(StoragableType type, int count)
    {
        // Checks the raw count, not GetCount, because the goods being taken are the ones this
        // reservation holds back.
        if (GetRawCount(type) >= count)
        {
            // Reservation slots are indexed by type minus one, so the first type after None maps
            // to slot 0; with four slots, only four types fit.
            reservation[(int)(type-1)] -= count;
            // The reservation is released before removal, so the unreserved count GetCount checks
            // includes these items again; when others' reservations still keep them back, it is
            // held again.
            if (TryGetItem(type, count))
            {
                return true;
            }
            reservation[(int)(type-1)] += count;
        }
        return false;
    }

    public bool TryGetItem(StoragableType type, int count)
    {
        // Only unreserved goods can be taken; if too few, nothing is removed.
        if (GetCount(type) >= count)
        {
            foreach (var storage in storages)
            {
                count = storage.RemoveItem(type, count);
                if (count == 0)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns total amount of item of given type in the storages
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetRawCount(StoragableType type)
    {
        int count = 0;
        foreach (var storage in storages)
        {
            count += storage.GetCount(type);
        }
        return count;
    }

    /// <summary>
    /// Returns total amount of item of given type in the storages minus amount reserved for the mission
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetCount(StoragableType type)
    {
        // Can go negative when more is reserved than is held.
        return GetRawCount(type) - reservation[(int)(type - 1)];
    }

}
