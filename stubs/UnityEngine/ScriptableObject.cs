// Stand-in for UnityEngine.ScriptableObject: a data asset object (loaded by Resources from JSON here).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
