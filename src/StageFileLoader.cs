/*
 * Loads the stage list asset once and keeps progress in PlayerPrefs, one integer per big stage id
 * that holds the highest cleared stage. LoadData caches the asset and fills each entry's PassCount
 * from those prefs. Save updates both the pref and the cached entry, so LoadData must have found
 * the asset first.
 */
using UnityEngine;

public class StageFileLoader
{
    private static StageScriptObject m_Data;

    public static StageScriptObject LoadData()
    {
        if(m_Data == null)
        {
            m_Data = Resources.Load("Data/Stage/StageData") as StageScriptObject;
            if(m_Data != null)
            {
                for(int i = 0; i < m_Data.StageList.Count; i++)
                {
                    int pass_count = Load(m_Data.StageList[i].m_StateId);
                    m_Data.StageList[i].PassCount = pass_count;
                }
            }
        }
        
        return m_Data;
    }

    public static void Save(int big_id, int small_id)
    {
        string pref_name = GetPrefName(big_id);


        int last_pass_index = PlayerPrefs.GetInt(pref_name, 0);
        // Only the next stage unlocks: with 3 stored, clearing 4 stores 4, while replaying 2 or
        // clearing 6 changes nothing.
        if(small_id == last_pass_index + 1)//解锁
        {
            PlayerPrefs.SetInt(pref_name, last_pass_index + 1);

            for(int i = 0; i < m_Data.StageList.Count; i++)
            {
                if(m_Data.StageList[i].m_StateId == big_id)
                {
                    m_Data.StageList[i].PassCount = last_pass_index + 1;
                    break;
                }
            }
        }
    }


    private static int Load(int big_id)
    {
        string pref_name = GetPrefName(big_id);
        return PlayerPrefs.GetInt(pref_name, 0);
    }


    private static string GetPrefName(int big_id)
    {
        return "PELVILIA_Game_LifeJourney_Stage_" + big_id;
    }

}
