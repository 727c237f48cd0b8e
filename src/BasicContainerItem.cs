/*
 * A minimal container item that ignores its setup data and state updates and only hands the
 * container its own game object.
 */
using Torretix.UI;
using UnityEngine;

public class BasicContainerItem : MonoBehaviour, IUIContainerItem
{
    public void Setup(object itemData, IUIContainer container)
    {
    }

    public void UpdateState()
    {
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
}
