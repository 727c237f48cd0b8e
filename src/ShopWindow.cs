/*
 * Base for shop windows, holding the item container, place button and item prefab. It also holds a
 * double-click timeout of 0.5 seconds shared by all shops.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : BlockInteractionWindow {
    public static float doubleClickTimeout = 0.5f;

    [SerializeField]
    protected BaseContainer container;
    [SerializeField]
    protected Button placeButton;
    [SerializeField]
    protected GameObject itemPrefab;
    public Material unavailableItemMaterial;
}
