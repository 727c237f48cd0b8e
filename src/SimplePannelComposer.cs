/*
 * Minimal IUIContainerItem that holds no data. Setup and UpdateState are empty virtual hooks for
 * subclasses, GetData returns null, and RemoveSelf destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class SimplePannelComposer : MonoBehaviour, IUIContainerItem
{
    public virtual void Setup(object obj, IUIContainer container)
    {
    }

    public virtual void UpdateState()
    {
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public void RemoveSelf()
    {
        // Unity destroys the object at the end of the current frame, not immediately.
        Destroy(this.gameObject);
    }

    public Transform GetRootTransform()
    {
        return this.transform;
    }

    public object GetData()
    {
        return null;
    }
}
