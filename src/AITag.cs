/*
 * String constants that BaseAI and its subclasses compare in switch statements each frame. The
 * move_ tags select how checkMoveType handles travel, and the state_ tags select how
 * checkStateType decides the next action.
 */
using UnityEngine;
public class AITag:MonoBehaviour {
    public const string move_run = "move_run";
    public const string move_wait = "move_wait";
    public const string move_turn = "move_turn";
    public const string move_enter_circle = "enter_circle";
    public const string state_empty = "state_empty";
    public const string state_attack = "state_attack";
    public const string state_escape = "state_escape";
    public const string state_pursuit = "state_pursuit";
    public const string state_find_min_res = "state_find_min_res";
    public const string state_find_side_res = "state_find_side_res";
    public const string state_find_min_enemy = "state_find_min_enemy";
    public const string state_find_side_enemy = "state_find_side_enemy";
}
