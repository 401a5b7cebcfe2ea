/*
 * Runs a theatre stage with three layouts, numbered 0 to 2 (bushes, dance speakers and ball,
 * keynote desk), and animates the changes between them with DOTween. A state change closes the
 * curtains, plays the old layout's exit tweens, slides the background and shelf groups, runs the
 * new layout's entry tweens after about a second, then reopens the curtains. When the curtains
 * have reopened, the shelf colliders for the new layout are switched on. Update drives the
 * spotlights each frame according to actualState. Start puts the scene into layout 2 without any
 * animation.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LocationStateTheatre : MonoBehaviour, ILocationState
{
    [Space(12), Header("Common Elements")]
    public Transform leftCurtain;
    public Transform rightCurtain;
    public Transform trapDoorLeft;
    public Transform trapDoorRight;
    public Transform backgroundGroup;

    [Space(12), Header("Spotlights")]
    public Transform spotlightBaseLeft;
    public Transform spotlightBaseRight;
    public Transform spotlightLeft;
    public Transform spotlightRight;
    public Renderer spotlightMaterial;

    [Header("Spotlight Rotation Properties")]
    public float AmplitudeSpotlightZ;
    public float SpeedSpotlightZ;
    public float AmplitudeSpotlightBaseY;
    public float SpeedSpotlightBaseY;

    [Space(12), Header("Shelves Groups")]
    public Transform leftShelfGroup;
    public GameObject leftShelfState1;
    public GameObject leftShelfState2;
    public GameObject leftShelfState3;
    public Transform rightShelfGroup;
    public GameObject rightShelfState1;
    public GameObject rightShelfState2;
    public GameObject rightShelfState3;

    [Space(12), Header("Keynote Stage")]
    public Transform keynoteDesk;

    /// <summary>
    /// Filled again on every SetStateColliders call and read only there.
    /// </summary>
    Collider[] collidersLeftShelfState1;
    Collider[] collidersLeftShelfState2;
    Collider[] collidersLeftShelfState3;

    Collider[] collidersRightShelfState1;
    Collider[] collidersRightShelfState2;
    Collider[] collidersRightShelfState3;

    [Space(12), Header("Dance Stage")]
    public Transform leftSpeaker;
    public Transform rightSpeaker;
    public Transform danceBall;

    [Space(12), Header("Theatre Stage")]
    public Transform leftBush;
    public Transform rightBush;

    [Space(12), Header("Audioclips")]
    public AudioClip keynoteClip;
    public AudioClip discoClip;
    public AudioClip stageClip;

    [Space(12)]
    public AudioClip servoClip;

    bool isChangingState = false;

    /// <summary>
    /// 0 is the bush layout, 1 the speakers and dance ball, 2 the keynote desk. Start sets it to 2
    /// once the first frame ends.
    /// </summary>
    int actualState = 0;

    void ILocationState.OnLocationEnter()
    {
        
    }

    void ILocationState.OnLocationStateChange(int newState)
    {
        // Asking for the current state skips every tween, but the state is still assigned and
        // SetSpotlights is still called below.
        if (actualState != newState)
        {
            isChangingState = true;
            // No shelf group matches -1, so all shelf colliders stay off until EndChangingState
            // runs when the curtains reopen.
            SetStateColliders(-1);

            // The curtains widen to five times their width over the first second and shrink back
            // to 1 from 2s to 3s.
            leftCurtain.DOScaleX(5f, 1f).SetEase(Ease.OutExpo);
            rightCurtain.DOScaleX(5f, 1f).SetEase(Ease.OutExpo);

            // Y offsets scale with the state: state 1 gives background -4.9 and shelves -4.7/+4.7,
            // state 2 gives -9.8 and -9.4/+9.4. The background jumps at 1s, while the shelves
            // glide for the full 3s.
            backgroundGroup.DOLocalMoveY(-4.9f * newState, 0.1f).SetDelay(1f);
            leftShelfGroup.DOLocalMoveY(newState * -4.7f, 3f).SetEase(Ease.InOutQuint);
            rightShelfGroup.DOLocalMoveY(newState * 4.7f, 3f).SetEase(Ease.InOutQuint);

            // Exit tweens undo the old layout's entry tweens. The bushes turn back by ∓180, the
            // speakers by +115, the ball rises to 5.7 and the desk drops to -1.5.
            if (actualState == 0)
            {
                leftBush.DOBlendableLocalRotateBy(new Vector3(0, 0, -180), 1);
                rightBush.DOBlendableLocalRotateBy(new Vector3(0, 0, 180), 1);
            }
            else if (actualState == 1)
            {
                leftSpeaker.DOBlendableLocalRotateBy(new Vector3(115, 0, 0), 1);
                rightSpeaker.DOBlendableLocalRotateBy(new Vector3(115, 0, 0), 1);

                danceBall.DOLocalMoveY(5.7f, 1).SetEase(Ease.InBack);
            }
            else if (actualState == 2)
            {
                keynoteDesk.DOLocalMoveY(-1.5f, 1);
            }

            GameManager.instance.soundKit.PlayClip(servoClip);
            // This uses sharedMaterial, so the offset reset applies to every renderer that shares
            // the material.
            spotlightMaterial.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0.93f, 0));

            // Entry tweens start after a 1s delay. In layout 0 both trap doors sit at Y 0.45 / Z
            // -0.6, and in layout 1 both sit at Y 0.43 / Z 0.39.
            if (newState == 0)
            {
                leftBush.DOBlendableLocalRotateBy(new Vector3(0, 0, 180), 1).SetDelay(1f);
                rightBush.DOBlendableLocalRotateBy(new Vector3(0, 0, -180), 1).SetDelay(1f);
                trapDoorLeft.DOLocalMoveZ(-0.6f, 0.5f).SetDelay(1f);
                trapDoorLeft.DOLocalMoveY(0.45f, 0.2f).SetDelay(1.5f);
                trapDoorRight.DOLocalMoveZ(-0.6f, 0.5f).SetDelay(1f);
                trapDoorRight.DOLocalMoveY(0.45f, 0.2f).SetDelay(1.5f).OnStart(PlayClip);
            }
            else if(newState == 1)
            {
                trapDoorLeft.DOLocalMoveZ(0.39f, 0.5f).SetDelay(1.5f);
                trapDoorLeft.DOLocalMoveY(0.43f, 0.2f).SetDelay(1f);
                trapDoorRight.DOLocalMoveZ(0.39f, 0.5f).SetDelay(1.5f);
                trapDoorRight.DOLocalMoveY(0.43f, 0.2f).SetDelay(1f);
                leftSpeaker.DOBlendableLocalRotateBy(new Vector3(-115, 0, 0), 0.5f).SetDelay(1.7f);
                rightSpeaker.DOBlendableLocalRotateBy(new Vector3(-115, 0, 0), 0.5f).SetDelay(1.7f);
                danceBall.DOLocalMoveY(3.7f, 1).SetEase(Ease.OutBack).SetDelay(1f).OnStart(PlayClip);
            }
            else if(newState == 2)
            {
                // Layout 2 has the left door at Y 0.43 / Z 0.39 and the right door at Y 0.45 / Z
                // -0.6, so only the door not already in place moves. From 0 that is the left door,
                // from 1 the right door.
                if (actualState == 0)
                {
                    trapDoorLeft.DOLocalMoveZ(0.39f, 0.5f).SetDelay(1.5f);
                    trapDoorLeft.DOLocalMoveY(0.43f, 0.2f).SetDelay(1f);
                }

                if (actualState == 1)
                {
                    trapDoorRight.DOLocalMoveZ(-0.6f, 0.5f).SetDelay(1f);
                    trapDoorRight.DOLocalMoveY(0.45f, 0.2f).SetDelay(1.5f);
                }

                keynoteDesk.DOLocalMoveY(0.45f, 1).SetDelay(1.5f).OnStart(PlayClip);
            }

            leftCurtain.DOScaleX(1f, 1f).SetDelay(2f).SetEase(Ease.InOutExpo);
            // Finishing at about 3s, this tween's OnComplete restores the colliders for the new
            // state.
            rightCurtain.DOScaleX(1f, 1f).SetDelay(2f).SetEase(Ease.InOutExpo).OnComplete(EndChangingState);
        }


        actualState = newState;
        SetSpotlights();
    }

    /// <summary>
    /// Picks the clip from actualState as it is when the call runs, not when the tween was created.
    /// </summary>
    void PlayClip()
    {
        if(actualState == 0)
        {
            GameManager.instance.soundKit.PlayClip(stageClip);
        }
        else if (actualState == 1)
        {
            GameManager.instance.soundKit.PlayClip(discoClip);
        }
        else if (actualState == 2)
        {
            GameManager.instance.soundKit.PlayClip(keynoteClip);
        }
    }

    void SetSpotlights()
    {
        
    }

    void EndChangingState()
    {
        isChangingState = false;
        SetStateColliders(actualState);
    }

    /// <summary>
    /// Shelf state 1 objects are active in layout 0, state 2 in layout 1 and state 3 in layout 2.
    /// Any other value turns all of them off. GetComponentsInChildren is queried again on each
    /// call.
    /// </summary>
    void SetStateColliders(int state)
    {
        collidersLeftShelfState1 = leftShelfState1.GetComponentsInChildren<Collider>();
        collidersLeftShelfState2 = leftShelfState2.GetComponentsInChildren<Collider>();
        collidersLeftShelfState3 = leftShelfState3.GetComponentsInChildren<Collider>();

        collidersRightShelfState1 = rightShelfState1.GetComponentsInChildren<Collider>();
        collidersRightShelfState2 = rightShelfState2.GetComponentsInChildren<Collider>();
        collidersRightShelfState3 = rightShelfState3.GetComponentsInChildren<Collider>();

        foreach (var collider in collidersLeftShelfState1)
        {
            collider.enabled = state == 0;
        }

        foreach (var collider in collidersRightShelfState1)
        {
            collider.enabled = state == 0;
        }

        foreach (var collider in collidersLeftShelfState2)
        {
            collider.enabled = state == 1;
        }

        foreach (var collider in collidersRightShelfState2)
        {
            collider.enabled = state == 1;
        }
        foreach (var collider in collidersLeftShelfState3)
        {
            collider.enabled = state == 2;
        }

        foreach (var collider in collidersRightShelfState3)
        {
            collider.enabled = state == 2;
        }
    }

    void Update()
    {
        if(actualState == 0)
        {
            // Using deltaTime as the Slerp fraction moves each part a share of the remaining angle
            // each frame, so it eases toward the target instead of arriving at a fixed time.
            spotlightLeft.localRotation = Quaternion.Slerp(spotlightLeft.localRotation, Quaternion.Euler(new Vector3(0, 0, -40)), Time.deltaTime);
            spotlightRight.localRotation = Quaternion.Slerp(spotlightRight.localRotation, Quaternion.Euler(new Vector3(0, 0, -40)), Time.deltaTime);
            spotlightBaseLeft.localRotation = Quaternion.Slerp(spotlightBaseLeft.localRotation, Quaternion.Euler(new Vector3(0, 30, 0)), Time.deltaTime);
            spotlightBaseRight.localRotation = Quaternion.Slerp(spotlightBaseRight.localRotation, Quaternion.Euler(new Vector3(0, 30, 0)), Time.deltaTime);
        }
        else if (actualState == 1)
        {
            // The texture scrolls left by 0.2 UV units per second of game time.
            float offset_X = Time.time * 0.2f;
            spotlightMaterial.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(-offset_X, 0));
            danceBall.Rotate(new Vector3(0, 0.2f, 0));

            // Each target swings around the angle captured in Start. For example, with amplitude
            // 20 and speed 1 at Time.time = π/2, the target is initial Z - 20.
            float zLeftSpotlight = initRotationZLeftSpotlight - AmplitudeSpotlightZ * Mathf.Sin(SpeedSpotlightZ * Time.time);
            float zRightSpotlight = initRotationZRightSpotlight - AmplitudeSpotlightZ * Mathf.Sin(SpeedSpotlightZ * Time.time);

            float yLeftSpotlightBase = initRotationYLeftSpotlightBase - AmplitudeSpotlightBaseY * Mathf.Sin(SpeedSpotlightBaseY * Time.time);
            float yRightSpotlightBase = initRotationYRightSpotlightBase - AmplitudeSpotlightBaseY * Mathf.Sin(SpeedSpotlightBaseY * Time.time);

            // This interpolates between Euler angles and then eases toward the swinging target by
            // a deltaTime fraction, so the motion trails the sine.
            spotlightLeft.localRotation = Quaternion.Euler(Vector3.Lerp(spotlightLeft.localRotation.eulerAngles, new Vector3(0, 0, zLeftSpotlight), Time.deltaTime));
            spotlightRight.localRotation = Quaternion.Euler(Vector3.Lerp(spotlightRight.localRotation.eulerAngles, new Vector3(0, 0, zRightSpotlight), Time.deltaTime));

            spotlightBaseLeft.localRotation = Quaternion.Euler(Vector3.Lerp(spotlightBaseLeft.localRotation.eulerAngles, new Vector3(0, yLeftSpotlightBase, 0), Time.deltaTime));
            spotlightBaseRight.localRotation = Quaternion.Euler(Vector3.Lerp(spotlightBaseRight.localRotation.eulerAngles, new Vector3(0, yRightSpotlightBase, 0), Time.deltaTime));
        }
        else if (actualState == 2)
        {
            spotlightLeft.localRotation = Quaternion.Slerp(spotlightLeft.localRotation, Quaternion.Euler(new Vector3(0, 0, -64)), Time.deltaTime);
            spotlightRight.localRotation = Quaternion.Slerp(spotlightRight.localRotation, Quaternion.Euler(new Vector3(0, 0, -66)), Time.deltaTime);
            spotlightBaseLeft.localRotation = Quaternion.Slerp(spotlightBaseLeft.localRotation, Quaternion.Euler(new Vector3(0, 65, 0)), Time.deltaTime);
            spotlightBaseRight.localRotation = Quaternion.Slerp(spotlightBaseRight.localRotation, Quaternion.Euler(new Vector3(0, 60, 0)), Time.deltaTime);
        }
    }

    /// <summary>
    /// Rest angles captured in Start, used as the centre of the swing in layout 1.
    /// </summary>
    float initRotationZLeftSpotlight;
    float initRotationYLeftSpotlightBase;
    float initRotationZRightSpotlight;
    float initRotationYRightSpotlightBase;

    IEnumerator Start()
    {
        // Waiting until the end of the first frame lets the layout below be applied after other
        // components have run their own first frame.
        yield return new WaitForEndOfFrame();
        leftBush.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        rightBush.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        // These positions match the layout 2 trap door positions used by the state change tweens.
        trapDoorLeft.localPosition = new Vector3(4.45f, 0.43f, 0.39f);
        trapDoorRight.localPosition = new Vector3(9.8f, 0.45f, -0.6f);

        leftCurtain.localScale = Vector3.one;
        rightCurtain.localScale = Vector3.one;

        actualState = 2;
        keynoteDesk.localPosition = new Vector3(keynoteDesk.localPosition.x, 0.45f, keynoteDesk.localPosition.z);
        // With actualState = 2 this gives Y = -9.8 for the background and ∓9.4 for the shelves,
        // the same values the tweens would reach.
        backgroundGroup.localPosition = new Vector3(backgroundGroup.localPosition.x, actualState * -4.9f, backgroundGroup.localPosition.z);
        leftShelfGroup.localPosition = new Vector3(leftShelfGroup.localPosition.x, actualState * -4.7f, leftShelfGroup.localPosition.z);
        rightShelfGroup.localPosition = new Vector3(rightShelfGroup.localPosition.x, actualState * 4.7f, rightShelfGroup.localPosition.z);

        // Captured after the first frame, from whatever rotation the spotlights have at that
        // moment.
        initRotationZLeftSpotlight = spotlightLeft.localRotation.eulerAngles.z;
        initRotationYLeftSpotlightBase = spotlightBaseLeft.localRotation.eulerAngles.y;

        initRotationZRightSpotlight = spotlightRight.localRotation.eulerAngles.z;
        initRotationYRightSpotlightBase = spotlightBaseRight.localRotation.eulerAngles.y;

        SetStateColliders(actualState);

        SetSpotlights();
    }
}
