/*
 * Drives a robot that a tap switches on and off, and that wanders by itself through chained
 * DOTween animations. A tap or the start of a drag plays the shared tap sound plus an on or off
 * clip, then calls WakeUp or Sleep. While the robot is awake, each step schedules the next through
 * DelayCallTween: WakeUp leads to DoSomethingFun, that leads to AnimateToDirection, and OnArrival
 * or a Boundary hit randomly picks one of the two. Restore kills all running tweens and the
 * pending step, so each switch stops the old chain first.
 */
using ZenraNia;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class AI_Robot : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler
{
    public Transform Robot;
    public Transform RobotHead;
    public Transform RobotBody;
    public Transform RobotEyes;

    public Transform Destinations;
    public Transform Front;
    public Transform Back;

    [Space(12)]
    [Header("AudioClips")]
    public AudioClip onRobotOnClip;
    public AudioClip onRobotOffClip;

    /// <summary>
    /// Holds the pending next step of the chain; each scheduling replaces it and Restore kills it.
    /// </summary>
    Tween DelayCallTween;
    bool isRobotActive;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        OnTapOnRobot();
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        OnTapOnRobot();
    }


    /// <summary>
    /// Unity's input module picks the drag target by IDragHandler, so this empty handler lets
    /// OnBeginDrag reach this object.
    /// </summary>
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void OnTapOnRobot()
    {
        if (isRobotActive)
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);
            GameManager.instance.soundKit.PlayClip(onRobotOffClip);
            Sleep();
        }
        else
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);
            GameManager.instance.soundKit.PlayClip(onRobotOnClip);
            WakeUp();
        }
    }

    /// <summary>
    /// A Boundary-tagged collider stops the current walk and plays the bump, which then schedules
    /// the next step.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Boundary")
        {
            Restore();
            HitAnimation();
        }
    }

    void HitAnimation()
    {
        // Each step starts with this guard: if the object is inactive, the robot is put to sleep
        // instead of animated.
        if(!gameObject.activeInHierarchy)
        {
            Sleep();
            return;
        }

        RobotHead.DORotate(Destinations.transform.rotation.eulerAngles, 0.6f).SetEase(Ease.OutElastic);

        // Flattening the eyes for 0.05 s and restoring them 0.05 s later reads as a blink; the
        // same pair recurs in other steps.
        RobotEyes.DOScale(new Vector3(1.1f, 0.1f, 1f), 0.05f).SetDelay(0.1f);
        RobotEyes.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetDelay(0.15f);

        RobotHead.transform.localPosition = new Vector3(0, 0.3f, 0);
        RobotHead.DOLocalMoveY(0.25f, 0.3f);

        Robot.transform.localScale = new Vector3(0.8f, 1.2f, 0.8f);
        Robot.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

        transform.DOMove(Back.position, 0.3f).SetEase(Ease.OutQuint);

        RobotHead.DOLocalRotate(Destinations.transform.localRotation.eulerAngles + new Vector3(-10, 20, 0), 0.05f).SetEase(Ease.Linear).SetDelay(0.6f);
        RobotHead.DOLocalRotate(Destinations.transform.localRotation.eulerAngles + new Vector3(-10, -20, 0), 0.1f).SetEase(Ease.Linear).SetDelay(0.9f);
        RobotHead.DOLocalRotate(Destinations.transform.localRotation.eulerAngles, 0.05f).SetEase(Ease.Linear).SetDelay(1.4f);

        // Adds 140 to 220 degrees of yaw to the target heading, so the next walk heads roughly
        // back, away from the boundary.
        Destinations.transform.rotation = Quaternion.Euler(Destinations.transform.rotation.eulerAngles + new Vector3(0, 140 + Random.value * 80, 0));

        // After 1.8 s, 20% of hits lead to the idle routine and the rest lead to a new walk.
        if (Random.value < 0.2)
            DelayCallTween = DOTween.Sequence().AppendInterval(1.8f).AppendCallback(DoSomethingFun);
        else
            DelayCallTween = DOTween.Sequence().AppendInterval(1.8f).AppendCallback(AnimateToDirection);
    }
    
    void OnArrival()
    {
        if (!gameObject.activeInHierarchy)
        {
            Sleep();
            return;
        }

        RobotHead.DORotate(Destinations.transform.rotation.eulerAngles, 0.2f).SetEase(Ease.OutBack);

        RobotEyes.DOScale(new Vector3(1.1f, 0.1f, 1f), 0.05f).SetDelay(0.1f);
        RobotEyes.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetDelay(0.15f);

        Destinations.transform.rotation = Quaternion.Euler(new Vector3(0, Random.value * 360, 0));

        if (Random.value < 0.3)
            DelayCallTween = DOTween.Sequence().AppendInterval(1f).AppendCallback(DoSomethingFun);
        else
            DelayCallTween = DOTween.Sequence().AppendInterval(1f).AppendCallback(AnimateToDirection);
    }
    
    void AnimateToDirection()
    {
        if (!gameObject.activeInHierarchy)
        {
            Sleep();
            return;
        }

        // Turning takes 0.003 s per degree of yaw difference. For 90 degrees the head turns in
        // 0.27 s and walkTime is 0.77 s. The body turn and the 2 s move both start then, and
        // OnArrival fires at 2.77 s.
        float headRotationTime = GetRotation(RobotHead.transform.localRotation.eulerAngles, Destinations.transform.localRotation.eulerAngles) * 0.003f;
        float bodyRotationTime = headRotationTime * 1f;
        float walkTime = bodyRotationTime + 0.5f;

        RobotHead.transform.DORotate(Destinations.transform.rotation.eulerAngles, headRotationTime);

        RobotBody.transform.DORotate(Destinations.transform.rotation.eulerAngles, headRotationTime * 2).SetDelay(walkTime);
        RobotHead.transform.DORotate(Destinations.transform.rotation.eulerAngles + new Vector3(20, 0, 0), 1f).SetDelay(walkTime);

        transform.DOMove(Front.position, 2f).SetEase(Ease.Linear).SetDelay(walkTime);

        DelayCallTween = DOTween.Sequence().AppendInterval(walkTime+ 2f).AppendCallback(OnArrival);
    }

    void DoSomethingFun()
    {
        if (!gameObject.activeInHierarchy)
        {
            Sleep();
            return;
        }

        float rotateTime = GetRotation(RobotHead.transform.localRotation.eulerAngles, Destinations.transform.localRotation.eulerAngles) * 0.003f;

        if (rotateTime < 0.01f)
        {
            RobotHead.DOLocalRotate(Vector3.zero, rotateTime);
        }

        RobotBody.DOLocalRotate(Vector3.zero, rotateTime * 2).SetDelay(rotateTime * 0.5f);
        RobotHead.DOLocalRotate(new Vector3(20, 0, 0), 0.2f).SetDelay(rotateTime);

        // Mathf.Round of a random 0..1 value gives 0 or 1, so the head tilts by either -20 or +20
        // degrees.
        float RotationDirection = Mathf.Round(Random.value) * 40 - 20;
        RobotHead.DOLocalRotate(new Vector3(20, 0, RotationDirection), 0.2f).SetDelay(rotateTime + 0.5f);

        RobotEyes.DOScale(new Vector3(1.1f, 0.1f, 1f), 0.05f).SetDelay(rotateTime + 0.8f);
        RobotEyes.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetDelay(rotateTime + 0.85f);

        RobotHead.DOLocalRotate(new Vector3(20, 0, 0), 0.2f).SetDelay(rotateTime + 1.5f);
        RobotHead.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetDelay(rotateTime + 2f).SetEase(Ease.OutBack);

        DelayCallTween = DOTween.Sequence().AppendInterval(rotateTime + 2.3f).AppendCallback(AnimateToDirection);
    }

    /// <summary>
    /// Stops everything, squashes the body, keeps only the head's yaw and turns the head to face
    /// forward before taking the sleeping pose.
    /// </summary>
    void Sleep()
    {
        isRobotActive = false;
        Restore();

        Robot.transform.localScale = new Vector3(1.2f, 0.8f, 1.2f);
        Robot.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

        Vector3 savedRotation = RobotHead.transform.localRotation.eulerAngles;
        RobotHead.transform.localRotation = Quaternion.Euler(new Vector3(0, savedRotation.y, 0));

        // Sleep turns at 0.005 s per degree. A head yaw of 120 gives 0.6 s, starting after 0.3 s,
        // so GoToSleep runs at 0.9 s.
        float rotationTime = GetRotation(RobotHead.transform.localRotation.eulerAngles, new Vector3(0, 0, 0)) * 0.005f;
        RobotHead.DOLocalRotate(Vector3.zero, rotationTime).SetDelay(0.3f);

        DelayCallTween = DOTween.Sequence().AppendInterval(rotationTime+ 0.3f).AppendCallback(GoToSleep);
    }

    /// <summary>
    /// Compares only the Y components, so pitch and roll are ignored; the result is the shortest
    /// yaw gap, from 0 to 180 degrees.
    /// </summary>
    float GetRotation(Vector3 RotationA, Vector3 RotationB)
    {
        Vector3 IgnoreX = new Vector3(0, RotationA.y, 0);
        Vector3 IgnoreY = new Vector3(0, RotationB.y, 0);

        return Quaternion.Angle(Quaternion.Euler(IgnoreX), Quaternion.Euler(IgnoreY));
    }

    /// <summary>
    /// Final sleeping pose: the head bows and the eyes rotate and move to z -0.225, which WakeUp
    /// undoes by moving them to -0.25.
    /// </summary>
    void GoToSleep()
    {
        RobotBody.DOLocalRotate(Vector3.zero, 2).SetDelay(0.5f);

        RobotHead.DOLocalRotate(new Vector3(-20, 0, 0), 0.5f).SetDelay(0.2f);
        RobotEyes.DOLocalRotate(new Vector3(20, 0, 0), 0.2f).SetDelay(0.5f);
        RobotEyes.DOLocalMoveZ(-0.225f, 0.2f).SetDelay(0.5f);
    }

    /// <summary>
    /// DOKill on each transform stops the tweens that target it. The sequence holding the next step
    /// has no such target, so it is killed separately.
    /// </summary>
    void Restore()
    {
        Robot.DOKill();
        RobotHead.DOKill();
        RobotBody.DOKill();
        RobotEyes.DOKill();
        Destinations.DOKill();
        transform.DOKill();
        DelayCallTween.Kill();
    }

    /// <summary>
    /// Restore runs before the new pose, so late sleep tweens, such as GoToSleep's delayed eye
    /// moves, are stopped and don't fight the wake-up animation.
    /// </summary>
    void WakeUp()
    {
        if (!gameObject.activeInHierarchy)
        {
            Sleep();
            return;
        }

        Restore();
        isRobotActive = true;

        Robot.transform.localScale = new Vector3(1.2f, 0.8f, 1.2f);
        Robot.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

        RobotHead.DOLocalRotate(new Vector3(20, 0, 0), 0.3f).SetDelay(0.3f);
        RobotEyes.DOLocalRotate(Vector3.zero, 0.1f).SetDelay(0.3f);
        RobotEyes.DOLocalMoveZ(-0.25f, 0.1f).SetDelay(0.3f);

        RobotEyes.DOScale(new Vector3(1.1f, 0.1f, 1f), 0.05f).SetDelay(1f);
        RobotEyes.DOScale(new Vector3(1f, 1f, 1f), 0.05f).SetDelay(1.05f);

        Destinations.transform.rotation = Quaternion.Euler(new Vector3(0, Random.value * 360, 0));

        DelayCallTween = DOTween.Sequence().AppendInterval(1f).AppendCallback(DoSomethingFun);
    }
}
