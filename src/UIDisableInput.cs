/*
 * Counts nested requests to block UI input: the first Disable switches off navigation events and
 * each enabled pointer input module on the current EventSystem, and the Enable call that brings
 * the count back to zero turns them on again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System.Collections.Generic;

public class UIDisableInput
{
    /// <summary>
    /// Modules this class turned off, so enabling restores only those and not ones disabled
    /// elsewhere.
    /// </summary>
    static List<PointerInputModule> disabled = new List<PointerInputModule>();
    static int disableCount = 0;
    
    public static void Disable()
    {
        if (disableCount++ == 0)
        {
            UpdateState(false);
        }
    }

    /// <summary>
    /// Enable(false) counts as a Disable call; Enable(true) undoes one.
    /// </summary>
    public static void Enable(bool enable)
    {
        if (!enable)
        {
            Disable();
            return;
        }
        if (--disableCount == 0)
        {
            UpdateState(true);
            if (disableCount > 0)
                Debug.LogWarning("Warning UIDisableInput.Enable called more than Disable");
        }
    }

    static void UpdateState(bool enabled)
    {
        // Unity's object check skips modules destroyed while disabled.
        for (int i = 0; i != disabled.Count; ++i)
        {
            if (disabled[i])
                disabled[i].enabled = true;
        }
        disabled.Clear();

        EventSystem system = EventSystem.current;
        if (system == null)
            return;
        system.sendNavigationEvents = enabled;
        if (!enabled)
        {
            PointerInputModule[] modules = system.GetComponents<PointerInputModule>();
            if (modules != null)
            {
                for (int i = 0; i != modules.Length; ++i)
                {
                    PointerInputModule module = modules[i];
                    if (module.enabled)
                    {
                        module.enabled = false;
                        disabled.Add(module);
                    }
                }
            }
            system.enabled = false;
            system.enabled = true;
        }
    }
}
