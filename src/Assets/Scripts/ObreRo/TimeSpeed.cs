using UnityEngine;

public class TimeSpeed : MonoBehaviour {
    public float Speed = 0.5f;
	// Use this for initialization
	void Start () {
        Time.timeScale = Speed;
    }
	
	// Update is called once per frame
	void Update () {
        Time.timeScale = Speed;
    }
}
