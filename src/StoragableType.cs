/// <summary>
/// Вид товара на складе. None и Empty — одно и то же: пустая ячейка; четыре товара идут с 1 по 4
/// (City и SellRoom получают их как (StoragableType)(i + 1)).
/// </summary>
public enum StoragableType { None = 0, Empty = 0, Green = 1, Purple, Brown, White }
