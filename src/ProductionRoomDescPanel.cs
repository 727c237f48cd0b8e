/*
 * Shows a production room's stamina use and production rate in labels with a leading space. It
 * also shows an icon chosen by the room's production type.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class ProductionRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text prodLabel;

    [SerializeField]
    private Image prodTypeImage;

    [SerializeField]
    private Text staminaLabel;

    [SerializeField]
    private Sprite[] productionSprites;

    private ProductionRoomData data;

    public System.Type GetDataType() {
        return typeof(ProductionRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as ProductionRoomData;
        UpdateState();
    }

    public void UpdateState() {
        staminaLabel.text = " " + data.staminaConsumption;
        prodLabel.text = " " + data.productionRate;
        // The production type values start at 1. For example, type value 1 selects sprite 0 and
        // type value 3 selects sprite 2.
        prodTypeImage.sprite = productionSprites[(int)data.productionType - 1];
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
