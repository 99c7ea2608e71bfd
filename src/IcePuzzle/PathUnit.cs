using UnityEngine;

namespace IcePuzzle
{
    /// <summary>
    /// 一个路径点
    /// </summary>
    public class PathUnit
    {
        /// <summary>
        /// 保存当前路径中的cube
        /// </summary>
        public BaseCube cube;
        /// <summary>
        /// 保存当前路径cube的胜利或者失败状态
        /// </summary>
        public GameWinLose state;
    }
}
