/*
 * Controls one button in the character dock. The button disables itself when its character can't
 * be used here, and it animates its view up into the dock or down out of it. It also moves the
 * view sideways when its dock position passes the visible margin. Awake finds the "View" and
 * "TouchDetector" children and links the character back to this button, and Start registers it
 * with the scene's dock. Vertical moves share popTweener and horizontal ones share edgeTweener, so
 * both axes can animate at once.
 */
using ZenraNia;
using DG.Tweening;
using UnityEngine;

public class CharacterSelectionButton : MonoBehaviour
{
    // Conditions
    public bool isIncludedInFreeVersion;

    [Space(12.0f)]
    [Header("Character position in dock")]
    public float posY;

    [HideInInspector]
    public Collider touchDetector;

    public CharacterProperty originalCharacter;

    public int positionInDock;

    private const float hiddenVerticalPosition = -1.3f;

    [HideInInspector]
    public Transform view;

    private Tweener popTweener;
    private Tweener edgeTweener;

    public bool isAnimating { get; private set; }

    public bool isVisibleOnScreen { get; private set; } 

    public int edgeSide { get; private set; }

    /// <summary>
    /// Returns true, with the button disabled, for a character left out of the free version when
    /// not full, or one already in the current location; otherwise it enables the button and
    /// returns false.
    /// </summary>
    public bool CheckIfCharacterIsInActualRoom()
    {
        if (!isIncludedInFreeVersion && !Singleton<GameManager>.instance.appDefinition.isFullVersion)
        {
            SetButtonEnabled(false);
            return true;
        }

        if (Singleton<SceneLocationController>.instance.actualLocation.CheckIfCharacterIsInLocation(originalCharacter))
        {
            SetButtonEnabled(false);
            return true;
        }

        SetButtonEnabled(true);
        return false;
    }

    public void SetButtonEnabled(bool isEnabled)
    {
        view.gameObject.SetActive(isEnabled);
        if (touchDetector != null)
            touchDetector.enabled = isEnabled;

        gameObject.SetActive(isEnabled);
    }

    public void SetCharacterInDock()
    {
        originalCharacter.SetCharacterInSelectionBar();
    }

    public void AddCharacterToButton()
    {
        SetCharacterInDock();
        isAnimating = true;

        // Animation
        view.transform.localPosition = new Vector3(0.0f, 1.0f, -0.4f);

        popTweener = view.transform.DOLocalMoveY(posY, 0.4f).SetEase(Ease.OutBack).OnComplete(() => {
            isAnimating = false;
        });
    }

    public void Pop(float delay = 0f)
    {
        if (popTweener != null)
            popTweener.Kill();

        if (originalCharacter != null)
        {
            SetCharacterInDock();
        }
        else
        {
            Debug.LogWarning("Character Button doesn't have a Character reference");
        }

        // Snaps the view down to -1.3 and raises it to posY after the delay.
        view.transform.localPosition = new Vector3(0.0f, hiddenVerticalPosition, -0.4f);
        popTweener = view.transform.DOLocalMoveY(posY, 0.5f).SetEase(Ease.OutQuint).SetDelay(delay);

        // With isStart the view is placed even if its state already matches, and it snaps without
        // a transition.
        CheckEdgePosition(true);
    }

    public void GoDown()
    {
        if (popTweener != null)
            popTweener.Kill();

        popTweener = view.transform.DOLocalMoveY(hiddenVerticalPosition, 0.5f).SetEase(Ease.OutExpo).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    public void CheckEdgePosition(bool isStart = false)
    {
        // Measures this button's x in its grandparent's space. Above +margin sends it to the right
        // edge, below -margin to the left, and inside the margin to the centre.
        float localDockPosition = transform.parent.parent.InverseTransformPoint(transform.position).x;

        if (localDockPosition > CharacterSelectionDock.visibleCharacterMargin)
        {
            // Outside a start, only changes of state move the view. At exactly ±margin no branch
            // matches, so nothing changes.
            if (isVisibleOnScreen || isStart)
            {
                GoToEdge(1, !isStart);
            }
        }
        else if (localDockPosition < -CharacterSelectionDock.visibleCharacterMargin)
        {
            if (isVisibleOnScreen || isStart)
            {
                GoToEdge(-1, !isStart);
            }
        }
        else if (Mathf.Abs(localDockPosition) < CharacterSelectionDock.visibleCharacterMargin)
        {
            if (!isVisibleOnScreen || isStart)
            {
                GoToCenter(!isStart);
            }
        }
    }

    private void GoToEdge(int direction, bool useTransition = false)
    {
        if (edgeTweener != null)
            edgeTweener.Kill();

        isVisibleOnScreen = false;
        edgeSide = direction;

        if (useTransition)
        {
            // The edge lies 3 units toward direction; the touch detector is turned off there and
            // back on in GoToCenter.
            edgeTweener = view.transform.DOLocalMoveX(3.0f * direction, 0.5f).SetEase(Ease.OutExpo);
        }
        else
        {
            view.transform.localPosition = new Vector3(3.0f * direction, view.transform.localPosition.y, view.transform.localPosition.z);
        }

        touchDetector.enabled = false;
    }

    private void GoToCenter(bool useTransition = false)
    {
        if (edgeTweener != null)
            edgeTweener.Kill();

        isVisibleOnScreen = true;
        edgeSide = 0;

        if (useTransition)
        {
            edgeTweener = view.transform.DOLocalMoveX(0.0f, 0.5f).SetEase(Ease.OutExpo);
        }
        else
        {
            view.transform.localPosition = new Vector3(0.0f, view.transform.localPosition.y, view.transform.localPosition.z);
        }

        touchDetector.enabled = true;
    }

    private void Awake ()
    {
        view = transform.Find("View");
        touchDetector = transform.Find("TouchDetector").GetComponent<Collider>();
        // Gives the character a back reference to this button.
        originalCharacter.selectionButton = this;
    }

    private void Start ()
    {
        // Adds the button to the dock's list and hides its view at -1.3 until Pop raises it.
        Singleton<SceneLocationController>.instance.characterSelectionDock.characterSelectionButtons.Add(this);

        view.transform.localPosition = new Vector3(view.transform.localPosition.x, hiddenVerticalPosition, view.transform.localPosition.z);
    }
}
