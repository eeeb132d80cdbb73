/*
 * Callback shapes shared by other scripts. Plain delegates cover no argument, int, float, bool and
 * Material, and UnityEvent subclasses cover no argument, int, float and string.
 */
using UnityEngine;

public class CallbackType :  MonoBehaviour
{
    public delegate void CallbackV();
    /// <summary>
    /// Each UnityEvent subclass is a concrete serializable class, so Unity can store and show its
    /// fields in the inspector.
    /// </summary>
    [System.Serializable]
    public class UnityEventV : UnityEngine.Events.UnityEvent
    {
    }

    public delegate void CallbackI(int iArgu);

    [System.Serializable]
    public class UnityEventI : UnityEngine.Events.UnityEvent<int>
    {
    }

    public delegate void CallbackF(float fArgu);

    [System.Serializable]
    public class UnityEventF : UnityEngine.Events.UnityEvent<float>
    {
    }

    public delegate void CallbackB(bool bArgu);

    [System.Serializable]
    public class UnityEventS : UnityEngine.Events.UnityEvent<string>
    {
    }

    public delegate void CallbackMaterial(Material material);
}
