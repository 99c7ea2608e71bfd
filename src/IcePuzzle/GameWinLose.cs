using UnityEngine;
namespace IcePuzzle{
    //游戏状态
    public enum GameWinLose
    {
        Gaming = 0,     //游戏中...
        Win = 1,        //赢了
        /// <summary>
        /// Implicitly 2.
        /// </summary>
        Lose            //输了
    }
}
