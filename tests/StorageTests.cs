/*
 * Tests StorageModel, a grid of cells with a per-cell limit, and StorageManager, which spreads
 * goods over several storages and keeps reserved amounts out of plain counts.
 */
using Xunit;

public class StorageTests
{
	static StorageModel Storage(int rows, int columns, int cellLimit)
	{
		var storage = new StorageModel();
		storage.Setup(new StorageModelSettings { rows = rows, collumns = columns, cellLimit = cellLimit });
		return storage;
	}

	[Fact]
	public void AddFillsColumnsOfTheTypeFirstThenFreeOnesAndReturnsTheRest()
	{
		var storage = Storage(2, 2, 5);
		storage.AddItem(StoragableType.Green, 3);
		storage.AddItem(StoragableType.Purple, 4);

		// Green fills its own column, 2 more in the first cell and 5 in the second for 10 in all,
		// while the purple column takes none, so 3 of the 10 come back.
		int rest = storage.AddItem(StoragableType.Green, 10);

		Assert.Equal(3, rest);
		Assert.Equal(10, storage.GetCount(StoragableType.Green));
		Assert.Equal(4, storage.cells[2].GetItemCount());
		// Purple's cell still has room for one, so nothing comes back.
		Assert.Equal(0, storage.AddItem(StoragableType.Purple, 1));
		Assert.Equal(5, storage.GetCount(StoragableType.Purple));
	}

	[Fact]
	public void RemoveEmptiesTheLastColumnFirstAndFreesEmptiedCells()
	{
		var storage = Storage(1, 3, 5);
		storage.AddItem(StoragableType.Brown, 12);

		// Twelve brown fill the cells as 5, 5, 2. Removing 3 takes 2 from the last cell and 1 from
		// the middle, which leaves 5, 4, 0 and frees the last cell.
		Assert.Equal(0, storage.RemoveItem(StoragableType.Brown, 3));

		Assert.Equal(new[] { 5, 4, 0 }, storage.cells.ConvertAll(c => c.GetItemCount()).ToArray());
		Assert.Equal(StoragableType.None, storage.cells[2].itemType);
		// Only 9 remain, so removing 10 returns the 1 that could not be taken.
		Assert.Equal(1, storage.RemoveItem(StoragableType.Brown, 10));
		Assert.True(storage.IsEmpty());
	}

	[Fact]
	public void ReservedGoodsAreHeldBackUntilTakenAsReserved()
	{
		var manager = new StorageManager();
		manager.AddStorage(Storage(1, 1, 5));
		manager.AddStorage(Storage(1, 1, 5));
		// The two one-cell storages hold 10 of the 12, so TryAddItem reports false while keeping
		// what fit, as the raw count of 10 shows.
		Assert.False(manager.TryAddItem(StoragableType.White, 12));
		// Index 3 of the planned transaction is read as the White amount, so 6 of the 10 are held
		// back and a plain count sees 4.
		manager.RegisterPlannedTransaction(new[] { 0, 0, 0, 6 });

		Assert.Equal(4, manager.GetCount(StoragableType.White));
		Assert.False(manager.TryGetItem(StoragableType.White, 5));
		Assert.Equal(10, manager.GetRawCount(StoragableType.White));
		Assert.True(manager.TryGetReservedItem(StoragableType.White, 6));

		Assert.Equal(4, manager.GetCount(StoragableType.White));
		Assert.True(manager.TryGetItem(StoragableType.White, 4));

		// A reserved pickup that others' reservations keep back takes nothing and keeps its reservation.
		Assert.True(manager.TryAddItem(StoragableType.White, 8));
		manager.RegisterPlannedTransaction(new[] { 0, 0, 0, 12 });
		Assert.False(manager.TryGetReservedItem(StoragableType.White, 6));
		Assert.Equal(8, manager.GetRawCount(StoragableType.White));
		Assert.Equal(8 - 12, manager.GetCount(StoragableType.White));
	}
}
