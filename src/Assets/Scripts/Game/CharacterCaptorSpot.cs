/*
 * Data asset for one captor spot: the accepted character age, plus the local pose and state
 * applied on capture.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterCaptorSpot", menuName = "Create Character Captor Spot", order = 1)]
public class CharacterCaptorSpot : ScriptableObject
{
    public CharacterAge characterAge;
    public Vector3 characterPosition;
    public Vector3 characterRotation;
    public CharacterState characterState;
}
