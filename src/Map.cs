/*
 * Loads a stage layout asset into two grids, one of tile names and one of direction codes, held by
 * a singleton created on first use. LoadMap skips the reload when the requested ids match the last
 * successful load. It converts each (x, y) to the asset's flat row-major index and records the
 * first StartCube position it meets.
 */
using UnityEngine;

public class Map
{
    private int m_Width;
    private int m_Height;

    private string[,] cubeNameArr;
    private int[,] cubeDirectionArr;

    /// <summary>
    /// -Vector2.one means no start tile has been found yet.
    /// </summary>
    private Vector2 m_StartPos = -Vector2.one;

    private int m_LastTimeStageBig = 0;
    private int m_LastTimeStageSmall = 0;

    private static Map m_Instance;

    private Map()
    {
    }

    public static Map GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new Map();
        }
        return m_Instance;
    }

    public int Width()
    {
        return m_Width;
    }

    public int Height()
    {
        return m_Height;
    }

    public string GetCubeName(int x,int y)
    {
        return cubeNameArr[x, y];
    }

    public int GetCubeDirection(int x, int y)
    {
        return cubeDirectionArr[x, y];
    }

    public bool LoadMap(int bigStageId,int stageId)
    {
        if (m_LastTimeStageBig == bigStageId && m_LastTimeStageSmall == stageId)
        {
            return true;
        }

        //MapDate 在unity中创建
        MapData data = Resources.Load<MapData>("Data/Map/Stage_" + bigStageId + "_" + stageId);
        m_Width = data.mapWidth;
        m_Height = data.mapHeight;

        cubeNameArr = new string[m_Width, m_Height];
        cubeDirectionArr = new int[m_Width, m_Height];
        m_StartPos = -Vector2.one;

        for (int i = 0; i < m_Width; ++i)
        {
            for (int j = 0; j < m_Height; ++j)
            {
                int index = GetGridIndexFromCoord(i, j);
                if (-1 == index)
                    return false;

                cubeNameArr[i, j] = data.mapGridArr[index];
                cubeDirectionArr[i, j] = data.mapDirectionArr[index];

                GameLog.Log("(" + i + ", " + j + "): " + cubeNameArr[i, j] + "、" + cubeDirectionArr[i, j]);

                if ("StartCube" == cubeNameArr[i, j])
                {
                    // Only the first StartCube is kept; any later one is logged and ignored.
                    if (-Vector2.one == m_StartPos)
                    {
                        m_StartPos = new Vector2(i, j);
                    }
                    else
                    {
                        GameLog.Log("开始格子不唯一");
                    }
                }
            }
        }

        // The ids are stored only once the load has succeeded, so a failed load is tried again.
        m_LastTimeStageBig = bigStageId;
        m_LastTimeStageSmall = stageId;
        return true;
    }

    public int GetGridIndexFromCoord(int x, int y)
    {
        // Out-of-range coordinates give -1. Inside the grid, a width of 7 maps (3,2) to 2 × 7 + 3
        // = 17.
        if (x<0 || x>=m_Width || y<0 || y>=m_Height)
        {
            return -1;
        }
        //坐标(x/y)=>格子array_index的换算在这里
        //array_index= y * 地图宽 + x
        return y * m_Width+ x;
    }

    public float GetCubeRotationZ(int direction)
    {
        // The arithmetic is on integers before the float result: direction 5 gives 450 % 360 = 90,
        // and -1 gives -90.
        return direction * 90 % 360;
    }
}
