/*
 * Tile that sends the player along its own facing. Its Awake sets the type and copies the
 * inspector flags for rotation, jumping and type change into the base properties before the base
 * Awake caches the images.
 */
using UnityEngine;
using IcePuzzle;

public class DirectCube : BaseCube
{
    public CubeEnum m_ChangeToCube_H   = CubeEnum.eMax;//需要更改为的魔方类型， 在OutsideTrigger内执行应该无意义的 自己不能转变成自己的类型的块

    public bool m_SelfRotation_H        = false;        //是否会在OutsideTrigger里面旋转方向
    public bool m_SelfJump_H            = false;        //是否会在OutsideTrigger里面连跳当前所在的路径数据
    public bool m_SelfChange_H          = false;        //是否会在OutsideTrigger里面变产生变化



    
    public void Awake()
    {
        CubeId = CubeEnum.eDirectCube;
        SelfRotation     = m_SelfRotation_H;
        SelfJump         = m_SelfJump_H;
        SelfChange       = m_SelfChange_H;
        ChangeToCube     = m_ChangeToCube_H;
        base.Awake();
    }

}
