using UnityEngine;

/// <summary>
/// Changes the shared material, so every renderer using it scrolls too.
/// </summary>
public class MaterialTextureOffset : MonoBehaviour {
	Renderer rend;
	public float scrollSpeed = 0.2f;


	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
	}

	// Update is called once per frame
	void Update () {
		// Grows without limit. For example, speed 0.2 after 10 s gives offset 2.0.
		float offset = Time.time * scrollSpeed;
		rend.sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (offset, 0)); 
	}
}
