/*
 * Instantiates named prefab views under target objects and adds random decor and door views to
 * cells. Instance is set in Awake and used by the cell classes from their Init overrides.
 * PlaceView and PlaceRoomView search serialized prefab lists by object name and return the first
 * match. When nothing matches they log an error and return null. PlaceDecor rolls its chances
 * against Random.Range(0, 1) and places sprites on the "Basement" sorting layer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class DecorStyle {
    /// <summary>
    /// Sprite pools for one style; PlaceDecor picks uniformly from each.
    /// </summary>
    public Sprite[] middleDecors;
    public Sprite[] bottomDecors;
}

public class DecorBuilder : MonoBehaviour {

    public static DecorBuilder Instance;

    [SerializeField] 
    private List<GameObject> views;
    [SerializeField]
    private List<GameObject> roomViews;
    [SerializeField]
    DecorStyle[] decorStyles;

    [SerializeField]
    GameObject storagableCellViewPrefab;

    /// <summary>
    /// decorChance gates both rolls, and the middle and bottom rolls are then made independently.
    /// With decorChance 0.5 and middleDecorChance 0.4, a middle decor appears with probability 0.2.
    /// </summary>
    [SerializeField]
    private float decorChance;
    [SerializeField]
    private float middleDecorChance;
    [SerializeField]
    private float bottomDecorChance;
    /// <summary>
    /// Horizontal jitter range in local units, applied to each placed decor sprite.
    /// </summary>
    [SerializeField]
    private float decorXRandomFactor = 0.1f;

    public void Awake() {
        Instance = this;
    }

    public GameObject PlaceRoomView(string nameId, GameObject target) {
        foreach (var roomView in roomViews) {
            // Matches on the prefab object's name; the first match wins.
            if (roomView.gameObject.name == nameId) {
                return AttachGameObject(roomView.gameObject, target);
            }
        }
        Debug.LogError("No such room:" + nameId);
        return null;
    }

    public GameObject PlaceView(string nameId, GameObject target) {
        foreach (var view in views) {
            if (view.name == nameId) {
                return AttachGameObject(view, target);
            }
        }
        Debug.LogError("No such view: " + nameId);
        return null;
    }

    public GameObject CreateStoragableCellView() {
        return GameObject.Instantiate(storagableCellViewPrefab);
    }

    public GameObject PlaceDecor(GameObject target, int styleId = 0) {
        // The container is returned even when no decor is placed.
        GameObject containerGroup = AttachEmpty(target);
        containerGroup.name = "Decor";
        if (UnityEngine.Random.Range(0f, 1f) < decorChance) {
            if (UnityEngine.Random.Range(0f, 1f) < middleDecorChance) {
               GameObject view = AttachEmpty(containerGroup);
                view.transform.localPosition = new Vector3(UnityEngine.Random.Range(-decorXRandomFactor, decorXRandomFactor), 0f, 0f);
                SpriteRenderer spriteRenderer = view.AddComponent<SpriteRenderer>();
                // The integer overload of Random.Range excludes the max, so the index stays inside
                // the array. styleId must be a valid index into decorStyles.
                spriteRenderer.sprite = decorStyles[styleId].middleDecors[UnityEngine.Random.Range(0, decorStyles[styleId].middleDecors.Length)];
                spriteRenderer.sortingLayerName = "Basement";
            }
            if (UnityEngine.Random.Range(0f, 1f) < bottomDecorChance) {
                GameObject view = AttachEmpty(containerGroup);
                // Bottom decors sit 0.18 below the cell's origin.
                view.transform.localPosition = new Vector3(UnityEngine.Random.Range(-decorXRandomFactor, decorXRandomFactor), -0.18f, 0f);
                SpriteRenderer spriteRenderer = view.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = decorStyles[styleId].bottomDecors[UnityEngine.Random.Range(0, decorStyles[styleId].bottomDecors.Length)];
                spriteRenderer.sortingLayerName = "Basement";
            }
        }
        return containerGroup;
    }

    public GameObject PlaceDoors(Cell cell) {
        GameObject doorGroup = AttachEmpty(cell.gameObject);
        doorGroup.name = "DoorGroup";
        if (cell.rightNeighbour is WalkableCell) {
            // A slide door goes on the right edge when the right neighbour is walkable, except
            // between two cells of the same room. Only the right edge is checked here.
            if (!(cell is RoomCell && cell.rightNeighbour is RoomCell && (cell as RoomCell).GetRoom() == (cell.rightNeighbour as RoomCell).GetRoom())) {
				PlaceView("slideDoorView", doorGroup).transform.localPosition = new Vector3(0.2f, 0f, 0f);
            }
    	}
        return doorGroup;
    }

    private GameObject AttachEmpty(GameObject target) {
        // The parent is assigned before the local position, so the zero position is relative to
        // target.
        return new GameObject() {
            transform = {
                parent = target.transform,
                localPosition = Vector3.zero,
            }
        };
    }

    private GameObject AttachGameObject(GameObject prefab, GameObject parent) {
        GameObject attached = GameObject.Instantiate(prefab);

        // Objects with a RectTransform are reparented through SetParent, others through the parent
        // property. Either way the local position is reset afterwards, so the view sits at the
        // parent's origin.
        if (attached.GetComponent<RectTransform>() != null) {
            attached.GetComponent<RectTransform>().SetParent(parent.transform);
        } else {
            attached.transform.parent = parent.transform;
        }

        attached.transform.localPosition = Vector3.zero;

        return attached;
    }
}
