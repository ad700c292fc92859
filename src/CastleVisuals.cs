/*
 * Holds the castles in the inspector-set order used for destruction.
 */
using UnityEngine;

public class CastleVisuals : MonoBehaviour
{
    public Castle[] CastleDestructionOrder;
}
