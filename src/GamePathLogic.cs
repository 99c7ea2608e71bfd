/*
 * Holds the tile grid for the current stage and builds the route a player slides along from the
 * current tile in a given direction. GeneratePath moves one cell at a time: GetNextCube adds the
 * direction to the current coordinates, and the reached tile reports its exit direction. That
 * tile's data logic then runs at once, and the step repeats until the exit is zero or the next
 * cell is off the grid. Tiles rotate and change during this walk, so the grid keeps the effect of
 * every move made so far. CreateCubes must run before SetPlayerToStart or GeneratePath, since both
 * read the grid and the start tile.
 */
using System.Collections.Generic;
using UnityEngine;
using IcePuzzle;

public class GamePathLogic
{
    public BaseCube[,]       m_Cubes;                              //#改成玩家内部可以由数据通过字符阵列构建生成的存储全地图转折数据的2D矩阵 外部可以直接读写

    private BaseCube    m_CurLocateCube             = null;//局部的 固定路径可以多次尝试
    private BaseCube    m_StartCube                 = null;//

    /// <summary>
    /// The direction the player had when it reached the last portal, handed to the partner portal
    /// as its incoming direction.
    /// </summary>
    private Vector2     m_TempPortalDirection       = Vector2.zero;//
    /// <summary>
    /// Call budget against endless loops, e.g. between two tiles that point at each other. Each new
    /// path, started with an empty list, gets the whole budget.
    /// </summary>
    private int m_PathLoopHelper = 1000;

    public BaseCube CurLocateCube
    {
        get { return m_CurLocateCube; }
        set { m_CurLocateCube = value; }
    }

    public void DestroyCubes()
    {
        int maxX = m_Cubes.GetUpperBound(0);
        int maxY = m_Cubes.GetUpperBound(1);
        for (int i = m_Cubes.GetLowerBound(0); i <= maxX; i++)
        {
            for (int j = m_Cubes.GetLowerBound(1); j <= maxY; j++)
            {
               // Every cell must hold a tile. The array reference is dropped afterwards, so
               // CreateCubes must run before the grid is used again.
               m_Cubes[i,j].Destroy();
            }
        }

        m_Cubes = null;
    }

    public void CreateCubes(int big_stage, int stage_id)
    {

        m_Cubes = StageMgr.GetInstance().CreateStage(big_stage, stage_id);

         m_StartCube = FindStartCube();
         
     }

    public void SetPlayerToStart()
    {
        m_CurLocateCube = m_StartCube;
    }

    public void GeneratePath(Vector2 direc, ref List<PathUnit> path)//#真正计算每一步最后停留在那些格子当中
    {
        if (path.Count == 0) m_PathLoopHelper = 1000;
        m_PathLoopHelper--;//寻径除error防卡死
        if(m_PathLoopHelper <= 0)
        {
            // When the budget runs out, the partial path is cleared, so the caller receives an
            // empty list.
            path.Clear();
            m_PathLoopHelper = 1000;
            return;
        }



        PathUnit cube_structure = GetNextCube(direc);
        if (cube_structure != null)//#存在
        {
            path.Add(cube_structure);//加进当前路径
            
            Vector2 output_direction = Vector2.zero;

            // Two portals in a row mean the last step jumped by the offset vector. The exit portal
            // gets the direction saved when the first portal was reached, not that offset.
            if(CurLocateCube.CubeId == CubeEnum.ePortalCube  && cube_structure.cube.CubeId == CubeEnum.ePortalCube)
            {
                output_direction = cube_structure.cube.GetOutPutDirection(m_TempPortalDirection);
            }
            else
            {
                output_direction = cube_structure.cube.GetOutPutDirection(direc);
            }

            // This runs after the output direction is read, so a rotation takes effect on the next
            // visit, not this one.
            cube_structure.cube.DoSelfDataLogic();
            // An obstacle is added to the path, but the player stays on the previous tile, and the
            // obstacle's zero output ends the walk there.
            if(cube_structure.cube.CubeId != CubeEnum.eObstacleCube)
            {
                CurLocateCube = cube_structure.cube;
                if(CurLocateCube.CubeId == CubeEnum.ePortalCube)
                {
                    m_TempPortalDirection = direc;
                }
            }
            
            //#通过计算的输出偏向选择了数据地图上下一步的格子，
            //#从而再次获取对应下一个格子对玩家的反馈数据
            //#循环递归操作，运动方向归零即为玩家终点
            if (output_direction != Vector2.zero)    
            {
                
                    // Recursion depth grows with path length and is capped by the call budget.
                    GeneratePath(output_direction, ref path);
                
                    
            }
        }
    }

    public BaseCube GetStartLocate()
    {

        return m_StartCube;
    }

    public BaseCube GetOppoPortal(BaseCube portal)
    {
        int maxX = m_Cubes.GetUpperBound(0);
        int maxY = m_Cubes.GetUpperBound(1);
        for (int i = m_Cubes.GetLowerBound(0); i <= maxX; i++)
        {
            for (int j = m_Cubes.GetLowerBound(1); j <= maxY; j++)
            {
               BaseCube circle_portal = m_Cubes[i,j];
                // A partner is any other portal whose PortalCounter equals this one's. The first
                // found, scanning x then y, is returned, and null means no other portal has the
                // same count.
                if(circle_portal.CubeId == CubeEnum.ePortalCube && portal != circle_portal && portal.PortalCounter == circle_portal.PortalCounter)
                {
                    return circle_portal;
                }
            }
        }
        
        return null;
    }

    //////////-----------------------------------DATA--------------------------

    
    //#根据当前的输入朝向值生成的下一步的数据格子数据结构为返回值
    //#第一个格子的输入值是人为的   返回值结构内同时包涵了与下一次的计算后的输出关于原输入值是  正向 or 反向 的字段
    private PathUnit GetNextCube(Vector2 direction)
    {
        PathUnit structure = new PathUnit();
        if (CurLocateCube != null)
        {
            // The int casts treat integer-valued directions as whole cells: from (2,3) with (0,2),
            // the next cell is (2,5).
            var next_x = CurLocateCube.CoordX + (int)direction.x;
            var next_y = CurLocateCube.CoordY + (int)direction.y;
            if (CubeExist(next_x, next_y))
            {
                structure.cube = m_Cubes[next_x, next_y];
                structure.state = GetWinLoseState(structure.cube);
            }
            else
            {
                return null;//#地图中不存在路径,也以此为最结束按钮 的判定条件，
            }
        }
        else
        {
            GameLog.Error("当前所处的Cube信息NULL");

        }
        return structure; //#返回最后一步的输出数据
    }

    //#直接的数据，x和y类型上是int， 但是下层计算type是float ?????
    private bool CubeExist(int x, int y)
    {
        // #返回true， 存在x,y组成的坐标所以数据
        // #反之这个xy坐标不存在
        int maxX = m_Cubes.GetUpperBound(0) + 1;
        int maxY = m_Cubes.GetUpperBound(1) + 1;
        // On a 7×8 grid, valid x is 0–6 and valid y is 0–7; any other value counts as off the map.
        return x >= 0 && y >= 0 && x < maxX && y < maxY;
    }

    //#通过比对每个数据的cubeId数据返回开始的格子数据
    //#这样就确定了每段逻辑的后端地图数据的起点
    private BaseCube FindStartCube()
    {
        int maxX = m_Cubes.GetUpperBound(0) + 1;
        int maxY = m_Cubes.GetUpperBound(1) + 1;
        // Scans by y, then x, so with several start tiles the one with the lowest y, then the
        // lowest x, is returned. If there is none, an error is logged and null returned.
        for (int i = 0; i < maxY; i++)
        {
            for (int j = 0; j < maxX; j++)
            {
                if(m_Cubes[j,i].CubeId == CubeEnum.eStartCube)
                {
                    return m_Cubes[j,i];
                }
            }
        }

        GameLog.Error("生成数据不含起点");
        return null;
    }

    // #根据生成的当前BaseCube的类型决定该路径对玩家是游戏中 还是 胜利条件
    // #可以间接地获取游戏最终的胜利判断条件，起始状态下是Gaming
    private GameWinLose GetWinLoseState(BaseCube cube)
    {
        
        // Only trap and destination tiles end the game; every other type, including obstacles and
        // portals, keeps it running.
        if(cube.CubeId == CubeEnum.eTrapCube)
        {
            return GameWinLose.Lose;
        }
        else if(cube.CubeId == CubeEnum.eDestCube)
        {
            return GameWinLose.Win;
        }

        return GameWinLose.Gaming;
    }

}
