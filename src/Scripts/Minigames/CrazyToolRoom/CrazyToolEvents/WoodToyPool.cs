/*
 * Deactivates every child at start, so pooled toys stay hidden until a receiver takes one out.
 */
using UnityEngine;
using UnityEngine.Events;

public class WoodToyPool : MonoBehaviour
{
    private void Start() {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
