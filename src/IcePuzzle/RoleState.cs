using UnityEngine;
namespace IcePuzzle
{
    //角色状态
    public enum RoleState
    {
        eDefault,   //默认状态
        eIdle,      //闲置
        ePrepared,  //游戏准备阶段
        eMoving,    //移动状态
        /// <summary>
        /// Count sentinel, not a real state.
        /// </summary>
        eMax
    }
}
