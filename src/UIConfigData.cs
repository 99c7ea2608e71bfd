using IcePuzzle;
using System;
using UnityEngine;

/// <summary>
/// UI数据表
/// </summary>
[Serializable]
public class UIConfigData
{
    /** UI名字 */
    public UiNames m_UiName;
    /** UI预制体 */
    public GameObject m_Prefab;
    /** UI类型 */
    public UiType m_UiType;
}
