/*
 * Calls Dispose on each configured disposable once, when the scene starts.
 */
using UnityEngine;

public class DisposeInteractablesOnStart : MonoBehaviour
{
	public DisposableProperty[] disposables;

	void Start ()
	{
		for (int i = 0; i < disposables.Length; i++) 
		{
			disposables [i].Dispose ();
		}
	}
}
