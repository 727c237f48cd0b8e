/*
 * Holds UI list items: CreateItem instantiates a prefab, hands it its data and this container, and
 * parents it here, while RemoveItem and Clear destroy items. Items report clicks through
 * MarkItemClicked, which relays them to OnItemAction subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Torretix.UI
{
    public class BaseContainer : MonoBehaviour, IUIContainer
    {
        public List<IUIContainerItem> items = new List<IUIContainerItem>();

        public event Action<object> OnItemAction;

        public virtual IUIContainerItem CreateItem(object itemData, GameObject itemPrefab)
        {
            var item = GameObject.Instantiate(itemPrefab);
            // The prefab must carry an IUIContainerItem component; otherwise cmp is null and the
            // Setup call throws.
            var cmp = item.GetComponent(typeof(IUIContainerItem)) as IUIContainerItem;

            cmp.Setup(itemData, this);

            AddItem(cmp);

            return cmp;
        }

        public virtual void AddItem(IUIContainerItem item)
        {
            items.Add(item);
            item.GetGameObject().transform.SetParent(transform, false);
        }

        public virtual void RemoveItem(IUIContainerItem item)
        {
            items.Remove(item);
            Destroy(item.GetGameObject());
        }

        public virtual void Clear()
        {
            // Always removes index 0 because RemoveItem shrinks the list; the loop ends once the
            // list is empty.
            while (items.Count != 0)
            {
                RemoveItem(items[0]);
            }
        }
        public virtual GameObject GetGameObject()
        {
            return gameObject;
        }

        public virtual void MarkItemClicked(object obj)
        {
            if (OnItemAction != null)
                OnItemAction(obj);
        }

    }
}
