/*
 * Hides a character's shadow object as soon as it is touched. The shadow is shown again, with a
 * short scale-up tween, once the character rests on the surface layer while untouched, free of a
 * captor, placed in a location and low enough.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CharacterShadowController : TouchEvent
{
    CharacterProperty characterProperty;
    const int surfaceLayerNum = 14; //14 Surface layer
    public GameObject shadowTransform;
    public Vector3 shadowScale = Vector3.one;

    bool isShowingShadow = true;
    bool isTouching = false;

    public override bool OnTouchStarted(PointerEventData eventData = null)
    {
        SetShadow(false);
        isTouching = true;
        return false;
    }

    public override bool OnTouchEnded(PointerEventData eventData = null)
    {
        isTouching = false;
        return false;
    }

    /// <summary>
    /// When hidden, the shadow is scaled down to 0.4 at once, so the next reveal grows from that
    /// size to shadowScale.
    /// </summary>
    void SetShadow(bool newShadowState)
    {
        if (newShadowState)
        {
            shadowTransform.SetActive(true);
            shadowTransform.transform.DOScale(shadowScale, .2f).SetEase(Ease.OutExpo);
            
        }
        else
        {
            shadowTransform.SetActive(false);
            shadowTransform.transform.DOScale(new Vector3(.4f,.4f,.4f), 0f);
        }
        isShowingShadow = newShadowState;
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        // Returns at once when the shadow is already visible, so the tween is not restarted on
        // every contact frame.
        if (isShowingShadow || isTouching || characterProperty.characterCaptor != null || characterProperty.characterLocation == null)
            return;

        if (!isTouching && collisionInfo.collider.gameObject.layer == surfaceLayerNum)
        {
            // Only a character below a height of 0.46 gets its shadow back.
            if (transform.position.y < 0.46f)
                SetShadow(true);
        }
    }

    void Start()
    {
        characterProperty = GetComponent<CharacterProperty>();
    }
}
