/*
 * Shows an arbitrary data object by picking a composer registered for its runtime type. Awake
 * instantiates every composer prefab under the view and indexes it by the data type it reports.
 * Show then finds a composer for the object, lets it build the view and activates the view, while
 * Hide tears the current composer down and deactivates the view.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ComposedViewContainer : MonoBehaviour {

    [SerializeField]
    private GameObject view;
    [SerializeField]
    private GameObject[] composerBase;

    protected IViewComposer currentComposer;

    private Dictionary<Type, IViewComposer> composers = new Dictionary<Type, IViewComposer>();

    private void Awake()
    {
        foreach (GameObject composer in composerBase)
        {
            GameObject tmp = GameObject.Instantiate<GameObject>(composer);
            tmp.GetComponent<RectTransform>().SetParent(view.transform);
            tmp.GetComponent<RectTransform>().localScale = Vector3.one;
            tmp.GetComponent<RectTransform>().localPosition = Vector3.zero;
            var cmp = tmp.GetComponent(typeof(IViewComposer)) as IViewComposer;
            // Dictionary.Add throws on a duplicate key, so two prefabs reporting the same data
            // type cannot both be registered.
            composers.Add(cmp.GetDataType(), cmp);
        }
    }

    public virtual void Show(object c)
    {
        Hide();
        Type t = c.GetType();
        if (composers.ContainsKey(t))
        {
            currentComposer = composers[t];
        }
        else
        {
            // Falls back to a composer for a base class of the object's type, taking the first
            // matching key; IsSubclassOf does not match interfaces.
            foreach(Type type in composers.Keys)
            {
                if(t.IsSubclassOf(type))
                {
                    currentComposer = composers[type];
                    break;
                }
            }
        }
        // Hide at the start of Show cleared currentComposer, so null here means neither lookup
        // found a match.
        if (currentComposer != null)
        {
            currentComposer.CreateView(c);
            view.SetActive(true);
        }
        else
        {
            Debug.Log("No composer for this type: " + c.GetType().Name);
            Hide();
        }
    }

    public virtual void Hide()
    {
        if (currentComposer != null)
        {
            currentComposer.Hide();
        }
        currentComposer = null;
        view.SetActive(false);
    }

}
