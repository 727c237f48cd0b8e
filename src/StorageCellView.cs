/*
 * Mirrors a StorageCell's quantity as one sprite GameObject per item under a parent. The
 * constructor subscribes to the cell's event and syncs to its current count. UpdateQuantity then
 * adds or destroys views by the difference, and Dispose unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageCellView
{
    GameObject parent;
    Vector3 position;
    int orderLayer;
    float viewOffset;
    int viewCount;
    /// <summary>
    /// Count of items currently shown, compared against each new count to find the difference.
    /// </summary>
    int quantity;
    string sortingLayerName;
    StorageCell cell;

    List<GameObject> views;

    public StorageCellView(GameObject parentGO, Vector3 pos, int order, float offset, string sortingLayer, StorageCell c)
    {
        views = new List<GameObject>();
        parent = parentGO;
        position = pos;
        orderLayer = order;
        viewOffset = offset;
        sortingLayerName = sortingLayer;
        cell = c;
        cell.cellModifiedEvent += UpdateQuantity;
        UpdateQuantity(cell.GetItemCount());
    }

    public List<SpriteRenderer> GetViews()
    {
        List<SpriteRenderer> s = new List<SpriteRenderer>();
        foreach(GameObject view in views)
        {
            s.Add(view.GetComponent<SpriteRenderer>());
        }
        return s;
    }

    public void UpdateQuantity(int newQuantity)
    {
        // For example, going from 2 to 5 adds three views, and going from 5 to 1 removes the last
        // four.
        if(newQuantity>quantity)
        {
            Add(newQuantity - quantity);
            quantity = newQuantity;
        }
        else if(newQuantity<quantity)
        {
            Remove(quantity - newQuantity);
            quantity = newQuantity;
        }
    }

    void Add(int val)
    {
        for(int i = 0;i<val;i++)
        { 
            // New views take the cell's item type at the moment they are added.
            GameObject go = StorageCellViewFactory.CreateView(cell.itemType, 1);
            go.transform.parent = parent.transform;
            // Each view shifts by viewOffset along x and by 0.01 lower in z for every view already
            // placed, so the third view sits at x + 2·offset and z − 0.02.
            go.transform.localPosition = new Vector3(position.x + (views.Count) * viewOffset, position.y, position.z - views.Count * 0.01f);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            var s = go.GetComponentInChildren<SpriteRenderer>();
            s.gameObject.layer = parent.layer;
            s.sortingOrder = orderLayer;
            s.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
            EffectsManager.Highlight(s);
            views.Add(go);
        }
    }

    void Remove(int val)
    {
        for (int i = 0; i < val; i++)
        {
            // Views are removed from the end, newest first.
            GameObject go = views[views.Count - 1];
            views.RemoveAt(views.Count - 1);
            GameObject.Destroy(go);
        }
    }

    public void Dispose()
    {
        cell.cellModifiedEvent -= UpdateQuantity;
    }
}
