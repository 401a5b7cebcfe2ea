/*
 * After a dispose finishes, moves this object under the chosen parent at its local origin.
 */
using UnityEngine;

public class SetParentOnDisposeEvent : MonoBehaviour, IDisposableEvent
{
    public Transform parent;

    void IDisposableEvent.OnDisposeStart()
    {
    }

    void IDisposableEvent.OnDisposeEnd()
    {
        transform.SetParent(parent);
        // Zeroing after reparenting places the object exactly at the new parent's position.
        transform.localPosition = Vector3.zero;
    }
}
