/*
 * Lists the player's movement modes: step-by-step, jump and portal.
 */
using UnityEngine;
namespace IcePuzzle {
    public enum PlayerMoveType
    {
        eStepByStep = 0,    ///走一步算一步模式
        eJump,              ///跳跃模式
        ePortal             ///传送模式
    }
}
