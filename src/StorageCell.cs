/*
 * One storage slot with a limit, a count and the item type it holds; it raises cellModifiedEvent
 * whenever its quantity is set.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[System.Serializable]
public class StorageCell
{
    public StoragableType itemType;
    public int cellLimit;
    public int itemCount;
    public StorageCell(int limit)
    {
        cellLimit = limit;
        itemType = StoragableType.Empty;
    }
    public event Action<int> cellModifiedEvent;
    public int GetFreeSpace()
    {
        return cellLimit - itemCount;
    }

    public int GetItemCount()
    {
        return itemCount;
    }

    /// <summary>
    /// Setting the quantity to zero also resets the type to Empty, so an emptied cell can take any
    /// type; listeners receive the new count.
    /// </summary>
    public void UpdateQuantity(int quantity)
    {
        if(quantity == 0)
        {
            itemType = StoragableType.Empty;
        }
        itemCount = quantity;
        if (cellModifiedEvent != null)
        {
            cellModifiedEvent(quantity);
        }
    }
}
