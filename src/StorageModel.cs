/*
 * Models one storage as a grid of StorageCells stored column by column, so column c spans indices
 * c*rows to c*rows+rows-1. A column's item type is read from its first cell. Adding fills columns
 * already headed by that type, then columns headed by None; removal walks columns from last to
 * first. Counts, free space and capacity walk the same layout, and rack cleaning zeroes one whole
 * column. Setup must run before any member that reads settings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StorageModel 
{
    public StorageModelSettings settings;
    public List<StorageCell> cells = new List<StorageCell>();

    /// <summary>
    /// Replaces any existing cells with rows*collumns new ones, each capped at cellLimit; for
    /// example, 3 rows by 2 columns gives 6 cells.
    /// </summary>
    public void Setup(StorageModelSettings modelSettings)
    {
        settings = modelSettings;
        cells = new List<StorageCell>();
        for (int i = 0; i < settings.rows*settings.collumns; i++)
        {            
            cells.Add(new StorageCell(settings.cellLimit));            
        }
    }

    public bool IsEmpty()
    {
        foreach (var item in cells)
        {
            if (item.GetItemCount() > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Zeroes each cell before dropping the cells and the settings, so Setup is needed again before
    /// any member that reads settings.
    /// </summary>
    public void Clear()
    {
        if(cells != null)
        {
            foreach (var cell in cells)
            {
                cell.UpdateQuantity(0);
            }

            cells.Clear();
        }

        settings = null;
    }
    public int GetTotalCount()
    {
        int count = 0;
        foreach (var item in cells)
        {
            if (item.itemType != StoragableType.None)
                count += item.GetItemCount();
        }
        return count;
    }

    public StorageCell GetUnemptyCell()
    {        
        foreach (var item in cells)
        {
            if (item.itemType != StoragableType.None)
                return item;
        }
        return null;
    }

    public void Clean()
    {
        foreach (var item in cells)
        {
            item.UpdateQuantity(0);
        }
    }

    public int GetColumnItemCount(int column)
    {
        int count = 0;
        // Column c covers cells rows*c up to rows*(c+1)-1; with 4 rows, column 2 is cells 8 to 11.
        for (int i = settings.rows*column; i < settings.rows * (column+1); i++)
        {
            if (cells[i].itemType != StoragableType.None)
                count += cells[i].GetItemCount();
        }
        return count;
    }

    /// <summary>
    /// Only a strictly larger count replaces rack, so ties keep the lower column index; with a
    /// single column, column 0 is cleared.
    /// </summary>
    public void CleanHeaviestRack()
    {
        int rack = 0;
        for (int i = 1; i < settings.collumns; i++)
        {
            if (GetColumnItemCount(i) > GetColumnItemCount(rack))
                rack = i;
        }
        for (int i = 0; i < settings.rows; i++)
        {
            cells[rack * settings.rows + i].UpdateQuantity(0);
        }
    }

    /// <summary>
    /// Picks the smallest column count instead, with ties again kept at the lowest index.
    /// </summary>
    public void CleanLighterRack()
    {
        int rack = 0;
        for (int i = 1; i < settings.collumns; i++)
        {
            if (GetColumnItemCount(i) < GetColumnItemCount(rack))
                rack = i;
        }
        for (int i = 0; i < settings.rows; i++)
        {
            cells[rack * settings.rows + i].UpdateQuantity(0);
        }
    }

    /// <summary>
    /// Fills the given column from its first cell onward and retypes each cell it reaches; any
    /// amount beyond the column's free space is not returned to the caller.
    /// </summary>
    public void AddItemToCollumn(StoragableType type, int quantity, int collumn)
    {
        for (int i = 0; i < settings.rows; i++)
        {
            if (quantity <= 0)
                break;
            var cell = cells[(collumn * settings.rows) + i];
            cell.itemType = type;
            int freeSpace = cell.GetFreeSpace();
            int toAdd = Mathf.Min(freeSpace, quantity);
            cell.UpdateQuantity(cell.GetItemCount() + toAdd);
            quantity -= toAdd;
        }
    }

    /// <summary>
    /// Adds or removes the difference between this model's count and quantity, and returns what
    /// could not be applied; for example, holding 5 and asked for 12, it adds 7.
    /// </summary>
    public int SetItemCount(StoragableType type, int quantity)
    {
        int currentQuantity = GetCount(type);
        if (currentQuantity > quantity)
        {
            return RemoveItem(type, currentQuantity - quantity);
        }
        else if (currentQuantity < quantity)
        {
            return AddItem(type, quantity - currentQuantity);
        }
        else
            return 0;
    }

    /// <summary>
    /// Makes two passes over the column heads, first columns already typed for this item and then
    /// columns headed by None, and returns the amount that did not fit. With 2 rows, limit 10 and
    /// column 0 holding 10 and 4, adding 15 puts 6 in cell 1, then 9 in cell 2 of the empty column
    /// 1, and returns 0.
    /// </summary>
    public int AddItem(StoragableType type, int quantity)
    {
        for (int i = 0; i < settings.collumns * settings.rows; i = i+ settings.rows)
        {
            if (cells[i].itemType == type)
            {
                for (int j = 0; j < settings.rows; j++)
                {
                    if (quantity <= 0)
                        break;
                    var cell = cells[i + j];
                    cell.itemType = type;
                    int toAdd = Mathf.Min(cell.GetFreeSpace(), quantity);
                    cell.UpdateQuantity(cell.GetItemCount() + toAdd);
                    quantity -= toAdd;
                }
            }            
        }
        for (int i = 0; i < settings.collumns*settings.rows; i = i+settings.rows)
        {
            if (cells[i].itemType == StoragableType.None)
            {
                for (int j = 0; j < settings.rows; j++)
                {
                    if (quantity <= 0)
                        break;
                    var cell = cells[i+j];
                    cell.itemType = type;
                    int freeSpace = cell.GetFreeSpace();
                    int toAdd = Mathf.Min(freeSpace, quantity);
                    cell.UpdateQuantity(cell.GetItemCount() + toAdd);
                    quantity -= toAdd;
                }
            }            
        }
        return quantity;
    }

    /// <summary>
    /// Takes from the last column backward, and from each column's bottom cell upward, in columns
    /// headed by this type only; returns the amount still not removed.
    /// </summary>
    public int RemoveItem(StoragableType type, int quantity)
    {
        int i = cells.Count - settings.rows;
        while(i >= 0)
        {
            if (cells[i].itemType == type)
            {
                for (int j = (settings.rows - 1); j >= 0; j--)
                {
                    if (quantity <= 0)
                        break;
                    var cell = cells[i + j];
                    int toRemove = Mathf.Min(cell.GetItemCount(), quantity);
                    cell.UpdateQuantity(cell.GetItemCount() - toRemove);
                    quantity -= toRemove;
                }
            }
            i -= settings.rows;
        }
        return quantity;
    }

    
    /// <summary>
    /// Within columns headed by this type or by None, counts a full cellLimit for each None cell
    /// and the cell's free space for each typed one.
    /// </summary>
    public int GetAvailableStorageFor(StoragableType type)
    {
        int output = 0;
       

        for (int i = 0; i < settings.collumns * settings.rows; i = i + settings.rows)
        {
            if (cells[i].itemType == type || cells[i].itemType == StoragableType.None)
            {
                for (int j = 0; j < settings.rows; j++)
                {
                    if (cells[i + j].itemType == StoragableType.None)
                    {
                        output += settings.cellLimit;
                    }
                    else
                    {
                        output += cells[i + j].GetFreeSpace();
                    }
                }
            }
        }

        return output;
    }

    public int GetCapacity()
    {
        return settings.collumns * settings.rows * settings.cellLimit;
    }

    /// <summary>
    /// Only cells typed None count here, each as a full cellLimit; a partly filled cell adds
    /// nothing.
    /// </summary>
    public int GetFreeSpace()
    {
        int output = 0;        
        for (int i = 0; i < settings.collumns * settings.rows; i = i + settings.rows)
        {
            for (int j = 0; j < settings.rows; j++)
            {
                if (cells[i + j].itemType == StoragableType.None)
                {
                    output += settings.cellLimit;
                }
            }
        }
        return output;
    }

    /// <summary>
    /// Sums every cell of a column whose first cell has this type, so that column's other cells are
    /// counted under the head's type.
    /// </summary>
    public int GetCount(StoragableType type)
    {
        int count = 0;        
        for (int i = 0; i < settings.collumns * settings.rows; i = i + settings.rows)
        {
            if (cells[i].itemType == type)
            {
                for (int j = 0; j < settings.rows; j++)
                {
                    count += cells[i + j].GetItemCount();
                }
            }
        }
        return count;
    }
}

[System.Serializable]
public class StorageModelSettings
{
    public int rows;
    public int collumns;
    public int cellLimit;


    public int GetCapacity()
    {
        return rows * collumns * cellLimit;
    }

    /// <summary>
    /// Shallow copy; because every field is an int, the copy does not change with the original.
    /// </summary>
    public StorageModelSettings Clone()
    {
        return MemberwiseClone() as StorageModelSettings;
    }


}
