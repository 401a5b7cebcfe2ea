/*
 * Plays drinkDepletedClip through the game's sound kit when a drink runs out; refill events do
 * nothing.
 */
using ZenraNia;
using UnityEngine;

public class PlayClipOnDrinkDepleted : MonoBehaviour, IDrinkPropertyEvent
{
    public AudioClip drinkDepletedClip;


    void IDrinkPropertyEvent.OnDrinkRefill()
    {
        
    }

    void IDrinkPropertyEvent.OnDrinkDepleted()
    {
        GameManager.instance.soundKit.PlayClip(drinkDepletedClip);
    }
}
