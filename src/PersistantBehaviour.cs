/*
 * Base for saved objects. Each registers with PersistanceManager in Awake. In Start it either
 * restores its state with Load and reports completion, or sets up fresh state with Init, then runs
 * Started.
 */
using UnityEngine;

public class PersistantBehaviour : MonoBehaviour
{
   
    protected virtual void Awake()
    {
        PersistanceManager.RegisterObject(this);
    }

    protected virtual void Start()
    {
        if (PersistanceManager.isLoadingFromSave)
        {
            Load();
            PersistanceManager.OnBeingLoaded();
        }
        else
        {
            Init();
        }
        Started();
    }

    protected virtual void Started()
    { }

    protected virtual void Init()
    { }

    protected virtual void Load()
    { }
    
    public virtual void Save()
    { }
    
    /// <summary>
    /// Saved data is keyed by GameObject name, so two clients with the same name share one
    /// PlayerPrefs key.
    /// </summary>
    public string GetStringHash()
    {
        return this.name;
    }

}
