/*
 * Sends each Escape or Menu key press to one instance: in Update, any instance with higher
 * priority than the current holder takes a static slot, and in LateUpdate, which Unity runs after
 * every Update that frame, the holder runs its handler.
 */
using strange.extensions.mediation.impl;
using UnityEngine;


public abstract class AndroidNativeButton: View
{
    private static AndroidNativeButton backWithTopPriority;
    private static AndroidNativeButton menuWithTopPriority;

    [SerializeField]
    private int priority = 0;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Because the comparison is strict, on equal priority the instance that updated first
            // keeps the slot.
            if (backWithTopPriority == null || backWithTopPriority.GetPriority() < GetPriority())
            {
                backWithTopPriority = this;
            }
        }

        if (Input.GetKeyDown(KeyCode.Menu))
        {
            if (menuWithTopPriority == null || menuWithTopPriority.GetPriority() < GetPriority())
            {
                menuWithTopPriority = this;
            }
        }
    }

    private void LateUpdate()
    {
        if (backWithTopPriority == this)
        {
            OnBack();
            // Clearing the slot lets the next press be contested afresh.
            backWithTopPriority = null;
        }
        if (menuWithTopPriority == this)
        {
           OnMenu();
           menuWithTopPriority = null;
        }
    }

    protected virtual void OnBack()
    {
        
    }

    protected virtual void OnMenu()
    {
        
    }

    public virtual int GetPriority()
    {
        return priority;
    }
}
