/*
 * An empty MonoBehaviour with no fields or methods; attaching it to an object has no behaviour of
 * its own.
 */
using Battle;
using UnityEngine;
using static EventType;

public class GameManager : MonoBehaviour
{
}
