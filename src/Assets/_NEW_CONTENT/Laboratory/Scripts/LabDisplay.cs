/*
 * Cycles a set of display screens, showing one at a time and moving to the next every five seconds
 * or on tap. Awake picks a random start screen and OnEnable shows it. Each UpdateScreenView
 * restarts the five-second coroutine, so the timer counts from the last change. A tap also shows
 * particles and plays a sound, and further taps are ignored for one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using ZenraNia;

public class LabDisplay : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] displayScreens;

    private IEnumerator displayCoroutine;

    private bool allowTap = false;
    private int actualScreenNum;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (allowTap == false)
            return;

        allowTap = false;

        // Wraps to the first screen: with 3 screens, index 2 becomes 3 and then 0.
        actualScreenNum++;

        if (actualScreenNum >= displayScreens.Length)
        {
            actualScreenNum = 0;
        }

        EffectsController.instance.ShowSuccessParticles(eventData.position);

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnTapSound);

        UpdateScreenView();

        DOVirtual.DelayedCall(1.0f, () =>
        {
            AllowTap();
        });
    }

    private IEnumerator ShowNextScreen()
    {
        yield return new WaitForSeconds(5.0f);

        actualScreenNum++;

        if (actualScreenNum >= displayScreens.Length)
        {
            actualScreenNum = 0;
        }

        UpdateScreenView();
    }

    private void AllowTap()
    {
        allowTap = true;
    }

    private void UpdateScreenView()
    {
        // Stopping the previous wait keeps a single timer running.
        if (displayCoroutine != null)
        {
            StopCoroutine(displayCoroutine);
        }

        for (int n = 0; n < displayScreens.Length; n++)
        {
            displayScreens[n].SetActive(n == actualScreenNum);
        }

        displayCoroutine = ShowNextScreen();
        StartCoroutine(displayCoroutine);
    }

    private void Awake()
    {
        actualScreenNum = Random.Range(0, displayScreens.Length);
        allowTap = true;
    }

    private void OnEnable()
    {
        UpdateScreenView();
    }
}
