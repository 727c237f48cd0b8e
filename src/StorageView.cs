/*
 * Builds the visual side of a StorageModel: one StorageCellView per model cell, placed from the
 * configuration and bound to that cell. It also returns the sprite renderers of all those views as
 * one list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageView
{
    public StorageViewConfiguration viewConfiguration;
    
    public StorageModel storage;
    public List<StorageCellView> views = new List<StorageCellView>();

    /// <summary>
    /// Cell i uses viewConfiguration.cells[i], so the configuration needs at least as many
    /// positions as the model has cells; new views are appended to the list, not swapped in.
    /// </summary>
    public void Setup(StorageViewConfiguration config, StorageModel store, GameObject gameObject) 
    {
        viewConfiguration = config;
        storage = store;
        for (int i = 0; i < storage.cells.Count; i++)
        {
            views.Add(new StorageCellView(gameObject, viewConfiguration.cells[i], viewConfiguration.sortingOrder,  viewConfiguration.viewOffset, viewConfiguration.sortingLayer, storage.cells[i]));
        }
    }

    public List<SpriteRenderer> GetSpriteViews()
    {
        List<SpriteRenderer> output = new List<SpriteRenderer>();

        foreach (var item in views)
        {
            output.AddRange(item.GetViews());
        }

        return output;
    }

    public void Clear()
    {
        foreach (var view in views)
        {
            view.Dispose();
        }
        views.Clear();

        storage = null;
        viewConfiguration = null;
    }


}
