/*
 * Stage list asset that can be created from the editor's create menu. PassCount's backing field is
 * private and not serialized, so it is filled at runtime from saved progress, not from the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class StageScriptObject : ScriptableObject
{
    [SerializeField]
    public List<StageData> StageList = new List<StageData>();
}

[Serializable]
public class StageData
{
    public int m_StateId;
    public int m_TotalCount;
    public int m_UnlockCount;
    public bool m_IsChallenge;

    private int m_PassCount; 

    public int PassCount
    {
        get { return m_PassCount; } 
        set { m_PassCount = value; }
    }
}
