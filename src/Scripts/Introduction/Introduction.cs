using UnityEngine;
using DG.Tweening;
using ZenraNia;

/// <summary>
/// Plays the opening camera fly-through and spreads the characters over the map. When the camera
/// path completes, EndIntroduction relocates them and hands control to the selection dock.
/// </summary>
public class Introduction : MonoBehaviour {

    public Transform cameraTransform;
    public ParticleSystem fountainParticles;
    public Transform sunBeam;

    public Transform classFacade;
    public Transform classDoor;
    
    [Space(12)]
    [Header("Dock")]
    public CharacterSelectionDockSlider dockSlider;
    
    [Space(12)]
    [Header("Characters")]
    public CharacterProperty librarian;
    public CharacterProperty teacher;
    public CharacterProperty[] maleTeen;
    public CharacterProperty[] femaleTeen;

    [Space(12)]
    [Header("Receivers")]
    public CharacterCaptor teacherReceiver;
    public CharacterCaptor teen1Receiver;
    public CharacterCaptor teen2Receiver;
    public CharacterCaptor benchReceiver;
    public CharacterCaptor librarySeat;
    public CharacterCaptor busStopBench;

    [Space(12)]
    [Header("Intro Locations")]
    public LocationController startingLocation;
    public LocationController libraryLocation;
    public LocationController busStopLocation;
    public LocationController hallLocation;
    public LocationController cafeLocation;
    public LocationController centralPlazaLocation;

    [Space(12)]
    [Header("AudioClips")]
    public AudioClip openDoorClip;
    public AudioClip ambianceClip;

    [Space(12)]
    [Header("Paths")]
    public Transform[] waypoints;

    private CharacterProperty teenEnterClass;
    private CharacterProperty teen1Plaza;
    private CharacterProperty teen2Plaza;
    /// <summary>
    /// Only slots 0 to 4 are filled in SetupIntroduction and read in EndIntroduction.
    /// </summary>
    private CharacterProperty[] remainingTeens = new CharacterProperty[7];  //Used to store the characters that won't be moved later on the intro

    /// <summary>
    /// DOPath prepends each character's current position, so these paths continue from the spots
    /// SetupIntroduction places them at. The librarian walks from (-24.8, 0, 11.2) to (-18, 0,
    /// 9.5).
    /// </summary>
    private Vector3[] librarianPath = new Vector3[] { new Vector3(-21.000f, 0.000f, 9.6f), new Vector3(-18.0f, 0.000f, 9.5f) };
    private Vector3[] teenClassPath = new Vector3[] { new Vector3(-18.0f, 0, 15f), new Vector3(-20.0f, 0, 15f),  new Vector3(-24.75f, 0, 17.5f), new Vector3(-26f, 0, 19) };
    /// <summary>
    /// The two plaza paths mirror each other in z, from (-4, 0, 7) and (-4, 0, -7), and both end at
    /// (-8, 0, 0).
    /// </summary>
    private Vector3[] teen1PlazaPath = new Vector3[] { new Vector3(-7f, 0, 4), new Vector3(-8, 0f, 0f)};
    private Vector3[] teen2PlazaPath = new Vector3[] {new Vector3(-7f, 0, -4), new Vector3(-8, 0f, 0f)};

    /// <summary>
    /// SetupIntroduction must run first, because it assigns teenEnterClass, teen1Plaza and
    /// teen2Plaza, which the tweens below use.
    /// </summary>
    public void ShowIntroduction() {
        //Select characters and spread the characters around the map
        SetupIntroduction();

        //Show the gameIntroBars
        GameUIManager.instance.ShowGameIntroBars();

        // Timeline in seconds: the door opens from 2.5 to 3.5, the librarian walks from 1 to 5,
        // the facade lifts from 4.3 to 5.3 and the camera rotation ends at 4.7 + 1.3 = 6.0. The
        // plaza teens stop at 6, so all of these finish before the 6.1 s camera path fires
        // EndIntroduction.
        fountainParticles.Play();

        //Create the camera path
        Vector3[] pathCamera = new Vector3[] { new Vector3(-8.5f, 3f, -21), new Vector3(-3f, 3.75f, -6.5f), new Vector3(-2f, 4.2f, 5f), new Vector3(-6.5f, 4.5f, 12), new Vector3(-15.472f, 5f, 17.2f) };

        //Animate the camera through the waypoints
        cameraTransform.DOPath(pathCamera, 6.1f, PathType.CatmullRom, PathMode.Ignore, 5, Color.red).SetEase(Ease.InOutSine).OnComplete(EndIntroduction);

        //Rotate the camera down when it is near the class that the teen is entering
        cameraTransform.DOLocalRotate(new Vector3(10, 0, 0), 4.7f).SetEase(Ease.InOutQuad);
        //Rotate the camera up to end the intro
        cameraTransform.DOLocalRotate(new Vector3(22, 0, 0), 1.3f).SetEase(Ease.OutQuad).SetDelay(4.7f);

        //Lift the facade
        classFacade.DOLocalMoveY(5.0f, 1f).SetEase(Ease.InQuint).SetDelay(4.3f);

        //Animate the characters through their waypoints
        librarian.transform.DOPath(librarianPath, 4f, PathType.CatmullRom, PathMode.Full3D, 1, Color.green).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.back).SetDelay(1.0f).OnComplete(() =>
        {
            librarian.stateController.SetState(CharacterState.Idle);
        });

        teenEnterClass.transform.DOPath(teenClassPath, 5f, PathType.CatmullRom, PathMode.Full3D, 2, Color.black).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.back).OnComplete(() =>
        {
            // SetLookAt turned the character along its path, so the rotation is zeroed once it has
            // been moved into the starting location.
            teenEnterClass.MoveToNewLocation(startingLocation);
            teenEnterClass.stateController.SetState(CharacterState.Idle);

            teenEnterClass.transform.localRotation = Quaternion.Euler(Vector3.zero);
        });

        teen1Plaza.transform.DOPath(teen1PlazaPath, 6f, PathType.CatmullRom, PathMode.Full3D, 2, Color.black).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.back).OnComplete(() =>
        {
            teen1Plaza.stateController.SetState(CharacterState.Idle);
        });

        teen2Plaza.transform.DOPath(teen2PlazaPath, 6f, PathType.CatmullRom, PathMode.Full3D, 2, Color.black).SetEase(Ease.Linear).SetLookAt(0.01f, Vector3.back).OnComplete(() =>
        {
            teen2Plaza.stateController.SetState(CharacterState.Idle);
        });

        // Open the door from the classroom
        classDoor.DOLocalRotate(new Vector3(0.0f, -90.0f, 0.0f), 1.0f).SetEase(Ease.InOutQuad).SetDelay(2.5f).OnStart(PlayDoorSound);

        //Play background ambiance
        SceneSound.instance.ambianceSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.backgroundAmbiance, SoundKitChannel.MUSIC_CHANNEL);
        SceneSound.instance.ambianceSource.loop = true;
        // Starting at zero lets DOFade ramp the ambiance in over 0.5 s instead of cutting in at
        // full level.
        SceneSound.instance.ambianceSource.volume = 0.0f;
        SceneSound.instance.ambianceSource.DOFade(0.4f, 0.5f);
    }


    private void PlayDoorSound() {
        GameManager.instance.soundKit.PlayClip(openDoorClip);
    }


    /// <summary>
    /// Fisher–Yates shuffle in place. Random.Range(int, int) excludes its maximum, so index i may
    /// swap with itself or any later slot. An empty array is left untouched.
    /// </summary>
    private void Shuffle(CharacterProperty[] deckList) {
        for (int i = 0; i < deckList.Length; i++) {
            int randomIndex = Random.Range(i, deckList.Length);
            
            // Save the element found at randomIndex in a temp variable
            CharacterProperty temp = deckList[randomIndex];
            // Exchange the values of the elements with index 'randomIndex' and 'i'
            deckList[randomIndex] = deckList[i];
            deckList[i] = temp;
        }
    }

    /// <summary>
    /// Pick two teens and a teacher to be the starting characters of this presentation.
    /// </summary>
    private void SetupIntroduction() {
        // The starting location is entered and made current before any character is moved into it.
        startingLocation.OnLocationEntered();
        SceneLocationController.instance.SetActualLocation(startingLocation);

        // After shuffling, each index has a fixed role: 0 is captured at the start, 1 enters the
        // class or goes to the bus stop, 2 goes to the hall, 3 walks the plaza and ends at the
        // cafe, and 4 goes to the central plaza. Both arrays need at least five entries.
        Shuffle(maleTeen);
        Shuffle(femaleTeen);

        var chosenMaleTeen = maleTeen[0].interactable;
        var chosenFemaleTeen = femaleTeen[0].interactable;

        // Random.Range(0, 2) yields 0 or 1, a coin flip.
        if (Random.Range(0, 2) == 0) {
            teenEnterClass = maleTeen[1];
            remainingTeens[0] = femaleTeen[1];
        }
        else {
            teenEnterClass = femaleTeen[1];
            remainingTeens[0] = maleTeen[1];
        }

        chosenMaleTeen.character.MoveToNewLocation(startingLocation);
        chosenFemaleTeen.character.MoveToNewLocation(startingLocation);

        librarian.gameObject.SetActive(true);
        librarian.view.GetComponent<Animator>().SetTrigger("Walk");
        librarian.transform.localPosition = new Vector3(-24.800f, 0.000f, 11.2f);

        teenEnterClass.gameObject.SetActive(true);
        teenEnterClass.view.GetComponent<Animator>().SetTrigger("Walk");
        teenEnterClass.transform.localPosition = new Vector3(-14.5f, 0, 16.5f);

        if (Random.Range(0,2) == 1) {
            CaptureIntroCharacter(teen1Receiver, chosenMaleTeen);
            CaptureIntroCharacter(teen2Receiver, chosenFemaleTeen);
        }
        else {
            CaptureIntroCharacter(teen2Receiver, chosenMaleTeen);
            CaptureIntroCharacter(teen1Receiver, chosenFemaleTeen);
        }

        //Select the two teens that will sit in the central plaza after the intro
        maleTeen[4].MoveToNewLocation(centralPlazaLocation);
        // Characters with this flag cleared are pulled out of their location and disabled at the
        // end of the intro when the app is not the full version.
        maleTeen[4].selectionButton.isIncludedInFreeVersion = false;
        femaleTeen[4].MoveToNewLocation(centralPlazaLocation);
        femaleTeen[4].selectionButton.isIncludedInFreeVersion = false;

        if (Random.Range(0, 2) == 0) {
            CaptureIntroCharacter(benchReceiver, maleTeen[4].interactable);

            // The index-4 teen who is not captured by the bench is placed at this spot instead,
            // turned 20 degrees about y.
            femaleTeen[4].transform.position = new Vector3(-16.0f, 0f, 17.5f);
            femaleTeen[4].transform.rotation = Quaternion.Euler(new Vector3(0, -20, 0));
        }
        else {
            CaptureIntroCharacter(benchReceiver, femaleTeen[4].interactable);
            
            maleTeen[4].transform.position = new Vector3(-16.0f, 0f, 17.5f);
            maleTeen[4].transform.rotation = Quaternion.Euler(new Vector3(0, -20, 0));
        }

        //Select the two teens that will walk around the central plaza after the intro
        if (Random.Range(0, 2) == 0) {
            teen1Plaza = maleTeen[3];
            teen2Plaza = femaleTeen[3];
        }
        else {
            teen2Plaza = maleTeen[3];
            teen1Plaza = femaleTeen[3];
        }

        teen1Plaza.transform.position = new Vector3(-4.0f, 0f, 7.0f);
        teen1Plaza.view.GetComponent<Animator>().SetTrigger("Walk");

        teen2Plaza.transform.position = new Vector3(-4.0f, 0f, -7.0f);
        teen2Plaza.view.GetComponent<Animator>().SetTrigger("Walk");



        //Store all characters left out of the shuffle to move them to their new locations later in the code
        remainingTeens[1] = maleTeen[2];
        remainingTeens[2] = femaleTeen[2];
        // These are the same characters as teen1Plaza and teen2Plaza. They walk during the intro
        // and EndIntroduction then moves them to the cafe.
        remainingTeens[3] = maleTeen[3];
        remainingTeens[4] = femaleTeen[3];

        CaptureIntroCharacter(teacherReceiver, teacher.interactable);

    }

    /// <summary>
    /// Receiver simplified captor to gather characters  as location
    /// </summary>
    private void CaptureIntroCharacter(CharacterCaptor receiver, Interactable character) {
        // The condition check always runs before the capture.
        receiver.CheckReactionConditions(character);
        receiver.CaptureCharacter(character);
    }


    /// <summary>
    /// Reset camera to default position
    /// Reset curtain bars
    /// Reset character selection dock
    /// Release the librarian
    /// Move the teenage girl and boy who entered the class into their new initial locations
    /// Move all the remaining teens into their corresponding location
    /// </summary>
    private void EndIntroduction() {
        //Reset character to prepare the for idle poses
        teacher.view.GetComponent<Animator>().SetTrigger("RandomPose1");

        fountainParticles.Stop();
        // A zero-duration tween snaps the beam to x = -23.
        sunBeam.DOLocalMoveX(-23, 0);

        //Activate the selection dock
        SceneLocationController.instance.OnLocationChangeTransitionEnded();

        //Hide the GameIntroBars
        GameUIManager.instance.HideGameIntroBars();

        //Animate the dock to the right position
        dockSlider.ShowDockAfterIntroduction();

        //Move the librarian into the library
        libraryLocation.gameObject.SetActive(true);
        librarian.MoveToNewLocation(libraryLocation);
        CaptureIntroCharacter(librarySeat, librarian.interactable);
        libraryLocation.gameObject.SetActive(false);

        busStopLocation.gameObject.SetActive(true);
        remainingTeens[0].MoveToNewLocation(busStopLocation);
        CaptureIntroCharacter(busStopBench, remainingTeens[0].interactable);
        remainingTeens[0].selectionButton.isIncludedInFreeVersion = false;
        busStopLocation.gameObject.SetActive(false);

        hallLocation.gameObject.SetActive(true);
        remainingTeens[1].MoveToNewLocation(hallLocation);
        // Local coordinates are relative to the character's parent as it stands after the move.
        remainingTeens[1].transform.localPosition = new Vector3(-1.96f, 0.01f, -1.22f);
        remainingTeens[1].transform.localRotation = Quaternion.identity;
        remainingTeens[1].selectionButton.isIncludedInFreeVersion = false;

        remainingTeens[2].MoveToNewLocation(hallLocation);
        remainingTeens[2].transform.localPosition = new Vector3(3.6f, 0.01f, -1.46f);
        remainingTeens[2].transform.localRotation = Quaternion.identity;
        remainingTeens[2].selectionButton.isIncludedInFreeVersion = false;

        hallLocation.gameObject.SetActive(false);

        cafeLocation.gameObject.SetActive(true);
        remainingTeens[3].MoveToNewLocation(cafeLocation);
        remainingTeens[3].transform.localPosition = new Vector3(-2.1f, 0.01f, -0.22f);
        remainingTeens[3].transform.localRotation = Quaternion.identity;
        remainingTeens[3].selectionButton.isIncludedInFreeVersion = false;

        remainingTeens[4].MoveToNewLocation(cafeLocation);
        remainingTeens[4].transform.localPosition = new Vector3(-8.2f, 0.01f, 1.09f);
        remainingTeens[4].transform.localRotation = Quaternion.identity;
        remainingTeens[4].selectionButton.isIncludedInFreeVersion = false;

        cafeLocation.gameObject.SetActive(false);

        //Stop background sound
        SceneSound.instance.ambianceSource.DOFade(0.0f, 0.5f);

        //Checks if it is the demo version, and removes the teens that are excluded from it
        if (GameManager.instance.appDefinition.isFullVersion == false) {
            // This runs after all relocations, so OnCharacterLeft is called on the location each
            // character was just moved to.
            for (int i = 0; i < maleTeen.Length; i++) {
                if (maleTeen[i].selectionButton.isIncludedInFreeVersion == false) {
                    maleTeen[i].characterLocation.OnCharacterLeft(maleTeen[i]);
                    SceneLocationController.instance.characterSelectionDock.AddCharacterToDock(maleTeen[i], 1);
                    maleTeen[i].selectionButton.SetButtonEnabled(false);
                }
            }

            for (int i = 0; i < femaleTeen.Length; i++) {
                if (femaleTeen[i].selectionButton.isIncludedInFreeVersion == false) {
                    femaleTeen[i].characterLocation.OnCharacterLeft(femaleTeen[i]);
                    SceneLocationController.instance.characterSelectionDock.AddCharacterToDock(femaleTeen[i], 1);
                    femaleTeen[i].selectionButton.SetButtonEnabled(false);
                }
            }
        }
    }

    private void Start() {
        // The camera's DOPath in ShowIntroduction starts from this pose and flies to (-8.5, 3,
        // -21).
        cameraTransform.position = new Vector3(-14.5f,3f,-40f);
        cameraTransform.rotation = Quaternion.Euler(new Vector3(8f,25f,0f));

        dockSlider.HideDockForIntroduction();
    }
}
