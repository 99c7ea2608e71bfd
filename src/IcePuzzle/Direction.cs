using UnityEngine;
namespace IcePuzzle
{
    //方向
    public enum Direction {
        /// <summary>
        /// Order is up, left, down, right, so eMax equals 4.
        /// </summary>
        eUp = 0,    //上
        eLeft,      //左
        eDown,      //下
        eRight,     //右
        eMax,
    }
}
