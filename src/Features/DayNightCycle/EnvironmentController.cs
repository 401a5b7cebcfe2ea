/*
 * Each frame, orbits three cars around the world origin about the vertical axis and turns the
 * skybox.
 */
using UnityEngine;

public class EnvironmentController : MonoBehaviour
{
    [Space(12)]
    [Header("Skybox")]
    public Transform skybox;
    public Vector3 skyboxRotationVelocity;

    [Space(12)]
    [Header("Cars")]
    public Transform car1;
    public Transform car2;
    public Transform car3;


    // Private Methods

    private void Update()
    {
        // Degrees per second via deltaTime; negative values orbit the opposite way to car two.
        car1.RotateAround(Vector3.zero, Vector3.up, -12 * Time.deltaTime);
        car2.RotateAround(Vector3.zero, Vector3.up, 10 * Time.deltaTime);
        car3.RotateAround(Vector3.zero, Vector3.up, -12 * Time.deltaTime);

        Vector3 skyboxRotation = skybox.localRotation.eulerAngles;
        // Added once per frame without deltaTime, so the velocity is in degrees per frame.
        skyboxRotation += skyboxRotationVelocity;
        skybox.localRotation = Quaternion.Euler(skyboxRotation);
    }
}
