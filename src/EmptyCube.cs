/*
 * Tile that keeps the player moving in the normalized incoming direction. Awake copies its
 * inspector jump and change settings into the base; it has no rotation setting.
 */
using UnityEngine;
using IcePuzzle;

public class EmptyCube : BaseCube
{
    public bool m_SelfJump_H            = false;        //是否会在OutsideTrigger里面连跳当前所在的路径数据
    public bool m_SelfChange_H          = false;        //是否会在OutsideTrigger里面变产生变化
    public CubeEnum m_ChangeToCube_H   = CubeEnum.eMax; //需要更改为的魔方类型， 在OutsideTrigger内执行

    

    
    public void Awake()
    {
        CubeId = CubeEnum.eEmptyCube;
        SelfJump         = m_SelfJump_H;
        SelfChange       = m_SelfChange_H;
        ChangeToCube     = m_ChangeToCube_H;
        base.Awake();
    }
}
