/*
 * Defines the AI state identifiers and the Parameter object that one FSM shares across all its
 * states. It holds the current targets, the search and attack radii, and the movement points.
 */
using UnityEngine;

public enum StateType { RandomMove, MoveToRes, AttackChest, Pursuit, Escape, Attack }


[System.Serializable]
public class Parameter
{
    public Res ResTarget;
    public GameRole PursuitTarget;
    public GameRole EscapeTarget;
    public GameRole AttackTarget;
    public StateType stateType;

    public float SeekRadius = 10f;

    public float AttackRadius = 5f;

    /// <summary>
    /// Positive infinity in all three axes marks "no point chosen"; the states reset to it on exit.
    /// </summary>
    public Vector3 random_point = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
    public Vector3 escape_point = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
};
