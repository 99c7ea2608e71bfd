/*
 * Tile that stops the player on the tile before it. Awake sets the type and copies the inspector
 * change settings before the base Awake.
 */
using UnityEngine;
using IcePuzzle;

public class ObstacleCube : BaseCube
{
    public CubeEnum m_ChangeToCube_H   = CubeEnum.eMax;//需要更改为的魔方类型， 在OutsideTrigger内执行
    public bool m_SelfChange_H          = false;        //是否会在OutsideTrigger里面变产生变化
    


    public void Awake()
    {
        CubeId = CubeEnum.eObstacleCube;
        SelfChange       = m_SelfChange_H;
        ChangeToCube     = m_ChangeToCube_H;
        base.Awake();
    }
}
