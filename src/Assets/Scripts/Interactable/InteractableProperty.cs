using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenraNia;

using Random = UnityEngine.Random;

/// <summary>
/// All Interactable's properties which handle touch events, should inherit from this class
/// to use its function and get its Interactable reference.
/// </summary>
public class InteractableProperty : TouchEvent
{
	public Interactable interactable { private set; get; }


	/// <summary>
	/// Overrides (bool) cast operator used to return true if InteractableProperty is not null
	/// </summary>
	/// <param name="me">Me.</param>
	public static implicit operator bool (InteractableProperty me)
	{
		return me != null;
	}


	// Override Awake to get the Interactable class it belongs to
	public virtual void Awake ()
	{
		interactable = GetComponent<Interactable> ();
	}
}
