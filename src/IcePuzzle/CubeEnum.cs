using UnityEngine;
namespace IcePuzzle
{
    //格子类型枚举
    public enum CubeEnum {
        eEmptyCube ,    //功能格
        eDirectCube,   //方向箭头格子
        eParkCube,     //停止块
        eStartCube,     //开始块
        eDestCube,      //终点块
        eTrapCube,      //陷阱块
        e4DirectCube,   //十字方向箭头格子
        eObstacleCube,     //障碍物，资源加载用的
        ePortalCube,        //传送阵, 资源加载用的
        /// <summary>
        /// Count of cube types, not a real cube.
        /// </summary>
        eMax,
    }
}
