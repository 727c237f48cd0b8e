/*
 * Base for shop entries, holding the item's button and the time it was last clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
    protected Button button;
    protected float lastClickTime;
}
