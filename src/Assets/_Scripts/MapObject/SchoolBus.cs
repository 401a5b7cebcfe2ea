/*
 * Drives a school bus through a small state machine. Update circles the bus and car2 around the
 * world origin. Once called, the bus keeps circling until both are past local z -30, then follows
 * the arrival path to the stop. There it turns, settles and opens its door to wait. Dropping a
 * character while it waits docks the character and sends the bus off, as does LeaveSchoolBus. If
 * cameraOn is false on arrival, it leaves after 1 s. After the exit path it circles again, or
 * heads straight back to the stop if cameraOn is still set.
 */
using UnityEngine;
using DG.Tweening;

public class SchoolBus : MonoBehaviour {
    public Transform car2;

    public Transform BusDoor;

    [Space(12), Header("AudioClips")]
    public AudioClip busBrakeClip;
    public AudioClip busDriveAwayClip;

    enum BusState { DrivingInCircles, DrivingToBusStop, Arriving, WaitingForPassenger, Leaving }

    BusState busState;

    /// <summary>
    /// True between CallSchoolBus and LeaveSchoolBus; it gates the bus sounds and decides whether
    /// the bus waits at the stop.
    /// </summary>
    bool cameraOn;

    /// <summary>
    /// Arrival waypoints end at the stop near x -11.33, z -38, close to where pathOut begins.
    /// </summary>
    Vector3[] pathIn = new Vector3[] { new Vector3(33.5f,0f, -31f), new Vector3(24.0f, 0.0f, -39f), new Vector3(12.2f, 0.0f, -43.7f), new Vector3(2.36f, 0.0f, -42.37f), new Vector3(-5.2f, 0.0f, -38.9f), new Vector3(-8.33f, 0.0f, -38f), new Vector3(-11.33f, 0.0f, -38f)};

    Vector3[] pathOut = new Vector3[] { new Vector3(-16f, 0, -38f), new Vector3 (-23.3f, 0, -38.3f), new Vector3(-29f, 0, -35.5f), new Vector3(-36.9f, 0, -26.6f) };

    /// <summary>
    /// In other states only cameraOn changes; OnBusLeaveEnded reads it later and sends the bus back
    /// to the stop.
    /// </summary>
    public void CallSchoolBus() {
        //We only start driving to bus stop if we currently are driving we are just driving arround 
        if (busState == BusState.DrivingInCircles) {
            busState = BusState.DrivingToBusStop;
        }
        cameraOn = true;
    }

    public void LeaveSchoolBus() {
        // If the bus is still arriving, clearing cameraOn is enough: OnBusEndedArriving then
        // schedules the departure itself.
        if(busState == BusState.WaitingForPassenger) {
            //Go back to circles
            OnBusLeave();
        }

        cameraOn = false;
    }

    //Trigggered when character is dropped on to this station
    public void OnCharacterDropOnBus(CharacterProperty character) {
        // Drops in any other state are ignored.
        if (this.busState == BusState.WaitingForPassenger) {
            EffectsController.instance.ShowSmokeParticles(Camera.main.WorldToScreenPoint(character.transform.position));
            SceneLocationController.instance.characterSelectionDock.AddCharacterToDock(character, 1);
            //Trigger school bus leave
            character.selectionButton.SetButtonEnabled(false);
            SceneLocationController.instance.characterSelectionDock.slider.CloseDock(true);
            OnBusLeave();
        }
    }

    void ShowBusComingAnimation() {
        busState = BusState.Arriving;       

        // car2 is hidden for the scripted arrival; DriveAround shows it again.
        car2.gameObject.SetActive(false);

        transform.position = pathIn[0];
        // The path runs one loop, so OnStepComplete fires once, when the bus reaches the stop.
        transform.DOPath(pathIn, 5f, PathType.CatmullRom, PathMode.Full3D, 1, Color.red).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.forward).OnStepComplete(OnBusEndedArriving);
    }

    void OnBusEndedArriving() {
        busState = BusState.WaitingForPassenger;

        transform.DOLocalRotate(new Vector3(0, -90f, 0), 0.5f);
        // Overshoots to -11.5 in 0.1 s and settles back at -11.33; the door opens 0.5 s in, with
        // the brake sound.
        transform.DOMoveX(-11.5f, 0.1f).SetEase(Ease.InOutQuad);
        transform.DOMoveX(-11.33f, 0.5f).SetEase(Ease.InOutQuad).SetDelay(0.1f);
        BusDoor.DOLocalMoveX(-1.75f,0.3f).SetEase(Ease.OutQuad).SetDelay(0.35f+0.15f).OnStart(PlayBusBrakeClip);
        BusDoor.DOLocalMoveZ(0.74f, 0.7f).SetEase(Ease.InOutQuad).SetDelay(0.35f+0.15f);
        if (!cameraOn)
        {
            DOVirtual.DelayedCall(1f, () =>
            {
                OnBusLeave();
            });
        }
    }
   
    /// <summary>
    /// Closes the door, rocks the bus forward to -11.1 and back, then starts pathOut at 1.2 s,
    /// after those moves.
    /// </summary>
    void OnBusLeave() {
        busState = BusState.Leaving;
        BusDoor.DOLocalMoveZ(-0.75f, 0.7f).SetEase(Ease.InOutQuad);
        BusDoor.DOLocalMoveX(-1.473f, 0.3f).SetEase(Ease.InQuad).SetDelay(0.4f);
        transform.DOLocalMoveX(-11.1f, 0.3f).SetEase(Ease.OutQuad).SetDelay(0.7f);
        transform.DOLocalMoveX(-11.3332f, 0.2f).SetEase(Ease.InQuint).SetDelay(1f).OnStart(PlayDrivingAwaySound);

        transform.DOPath(pathOut, 2.5f, PathType.CatmullRom, PathMode.Full3D, 1, Color.red).SetLookAt(0.01f, Vector3.forward).SetEase(Ease.Linear).SetDelay(1.2f).OnStepComplete(OnBusLeaveEnded);
       
    }
    void PlayBusBrakeClip()
    {
        if(cameraOn)
            GameManager.instance.soundKit.PlayClip(busBrakeClip);
    }
    void PlayDrivingAwaySound()
    {
        if(cameraOn)
            GameManager.instance.soundKit.PlayClip(busDriveAwayClip);
    }
    void OnBusLeaveEnded() {
        // Resets the heading after the path's look-at rotation.
        transform.localRotation = Quaternion.Euler(new Vector3(0, -35.5f, 0));
        
        busState = BusState.DrivingInCircles;
        if (cameraOn) {
            busState = BusState.DrivingToBusStop;
        }
    }

    void DriveAround() {
        // Rotates 20 degrees per second around the vertical axis through the world origin, so a
        // full lap takes 18 s.
        transform.RotateAround(Vector3.zero, Vector3.up, 20 * Time.deltaTime);
        if (!car2.gameObject.activeSelf) {
            car2.gameObject.SetActive(true);
        }
    }

    void Update() {
        switch (busState) {
            case BusState.DrivingInCircles: //Driving in circles
                DriveAround();
                break;
            case BusState.DrivingToBusStop: //if it's far away from bus stop we drive around 
                // Starts the arrival only once both the bus and car2 have local z above -30; until
                // then it keeps circling.
                if (car2.localPosition.z > -30f && transform.localPosition.z > -30f) {
                    ShowBusComingAnimation();
                }
                else {
                    DriveAround();
                }
                break;
            // In the remaining states tweens move the bus, so Update does nothing.
            default: break;
        }
    }


    void Start() {
        busState = BusState.DrivingInCircles;
    }

}
