/// <summary>
/// Exposes an inspector-set EmployeeData as the container's CharacterData.
/// </summary>
public class EmployeeDataContainer : DataContainer<CharacterData> {
	[UnityEngine.SerializeField]
	private EmployeeData employee;

	public override CharacterData GetData() {
		return employee;
	}
}
