/*
 * Sends each escape or back key press only to the most recently registered handler, treating the
 * list as a stack. Init hooks up the listener and Reset empties the stack.
 */
using System.Collections.Generic;
using System;

public static class HardwareBackHandler
{
    public static List<IHardwareBackable> backStack = new List<IHardwareBackable>();

    public static void Init()
    {
        EscapeListener.Create();
        EscapeListener.EscapeEvent += EscapePressed;
    }

    static void EscapePressed()
    {
        if(backStack.Count > 0) {
            int lastObjectIndex = backStack.Count - 1;
            backStack[lastObjectIndex].HardwareBackAction();
        }
    }

    public static void Register(IHardwareBackable item)
    {
        // Duplicates are allowed; each Deregister call removes only the earliest matching entry.
        backStack.Add(item);
    }

    public static void Deregister(IHardwareBackable item)
    {
        if(backStack.Contains(item)) {
            backStack.Remove(item);
        }
    }

    public static void Reset()
    {
        backStack.Clear();
    }
}
