/*
 * Builds one item view from DecorBuilder's storable cell view, naming it after the type and giving
 * it the sprite registered under the type's name.
 */
using UnityEngine;

public class StorageCellViewFactory : MonoBehaviour
{
    public static GameObject CreateView(StoragableType type, int sortingOrder = 1)
    {
        var v = DecorBuilder.Instance.CreateStoragableCellView();
        v.name = type.ToString();
        v.GetComponent<SpriteRenderer>().sprite = SpriteBase.GetSprite(type.ToString());
        return v;
    }
}
