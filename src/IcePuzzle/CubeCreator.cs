/*
 * Builds the level grid from the Map singleton. CreateCubeList loads the map for the given big and
 * small stage, then walks every column and row. CreateCube loads the cube prefab named by the map
 * for that cell through ResourceLoader and returns its BaseCube component. CreateCube expects the
 * map to be loaded already.
 */
using UnityEngine;

namespace IcePuzzle
{
    // 地图生成工具类
    public static class CubeCreator
    {
        private static Vector3 m_StartPoint;
        /// <summary>
        /// 按照地图数据创建相应游戏单元类
        /// </summary>
        public static BaseCube[,] CreateCubeList(int big_stage,int stage_id)
        {
            Map map = Map.GetInstance();
            // A failed load returns null instead of a grid, and callers such as
            // StageMgr.CreateStage pass that null on.
            if(map.LoadMap(big_stage,stage_id))
            {
                int mWidth = map.Width();
                int mHeight = map.Height();
                BaseCube[,] cubes = new BaseCube[mWidth, mHeight];
                for(int i=0;i<mWidth;i++)
                {
                    for(int j=0;j<mHeight;j++)
                    {
                        cubes[i, j] = CreateCube(big_stage,i, j);
                   }
               }
               return cubes;
           }
           return null;
        }

        /// <summary>
        /// 按照地图数据创建相应游戏单元类
        /// </summary>
        public static BaseCube CreateCube(int big_stage,int x, int y)
        {
            Map map = Map.GetInstance();
            string name = map.GetCubeName(x, y);

            GameObject res = ResourceLoader.LoadCube(big_stage,name);
            // Each instance is named after its grid cell; for example, column 2, row 5 becomes
            // "2_5".
            res.name = x + "_" + y;
            return res.GetComponent<BaseCube>();
        }
    }
}
