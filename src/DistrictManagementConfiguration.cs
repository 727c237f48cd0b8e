/// <summary>
/// Which side of a delivery a district list is chosen for: where trucks load or where they unload.
/// </summary>
public enum DistrictManagementConfiguration { SOURCE, DESTINATION }
