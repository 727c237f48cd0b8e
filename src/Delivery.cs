/// <summary>
/// One trip planned by City.GetDelivery: the load per good (index = StoragableType - 1), where it
/// is taken and where it goes.
/// </summary>
public class Delivery
{
	public int[] plannedLoad;
	public District loadDistrict;
	public District unloadDistrict;

	public Delivery(int[] plannedLoad, District loadDistrict, District unloadDistrict)
	{
		this.plannedLoad = plannedLoad;
		this.loadDistrict = loadDistrict;
		this.unloadDistrict = unloadDistrict;
	}
}
