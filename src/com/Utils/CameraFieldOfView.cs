/*
 * In Awake, sets the main camera's field of view to fieldOfView only when the screen aspect
 * exceeds minRatio.
 */
using UnityEngine;

public class CameraFieldOfView : MonoBehaviour
{
    public float minRatio = 2;
    public int fieldOfView = 35;

    void Awake()
    {
        if (Camera.main.aspect > minRatio)
        {
            Camera.main.fieldOfView = fieldOfView;
        }
    }
}
