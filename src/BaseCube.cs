/*
 * Holds one grid tile of the puzzle: its type, grid coordinates, facing and behaviour flags, and
 * the child images that show it. Path building asks each tile which way a player leaves it through
 * GetOutPutDirection. It then calls DoSelfDataLogic, so a rotation or type change alters the data
 * before the next step. The matching visual update waits for OutsideTrigger, which turns the icon
 * and, once after a type change, redraws the tile. Subclasses set CubeId and their flags in their
 * own Awake before they call this Awake, which caches the icon and base images.
 */
using System;
using UnityEngine;
using IcePuzzle;
using UnityEngine.UI;

public class BaseCube : MonoBehaviour
{
    CubeEnum    m_ChangeToCube                  = CubeEnum.eMax;//需要更改为的魔方类型， 在OutsideTrigger内执行

    private bool m_SelfRotation                 = false;        //是否会在OutsideTrigger里面旋转方向
    private bool m_SelfJump                     = false;        //是否会在OutsideTrigger里面连跳当前所在的路径数据
    private bool m_SelfChange                   = false;        //是否会在OutsideTrigger里面变产生变化
    /// <summary>
    /// Set by ChangeSelfTo and cleared by OutsideTrigger, so a type change is redrawn once, after
    /// its data has already changed.
    /// </summary>
    private bool m_DoChange                     = false;        
    private CubeEnum    m_CubeId                = CubeEnum.eMax;
    /// <summary>
    /// -1 and eMax mark a tile that Init has not placed yet.
    /// </summary>
    private int         m_nCoordX               = -1;
    private int         m_nCoordY               = -1;
    private Direction   m_eCubeDirection        = Direction.eMax;
    private int         m_PortalCounter         = 0;        //传送门使用次数，用于判断一个传送门使用后的第二个传送门 
    private SpriteRenderer  m_SelfRender;
    private Transform       m_LogoTrans;
    private Image           m_LogoRender;
    private Transform       m_BaseTrans;
    private Image           m_BaseRender;
    public int          CoordX 
    {
        get { return m_nCoordX;} 
        set { m_nCoordX = value;} 
    }
    
    public int          CoordY 
    {
        get { return m_nCoordY;} 
        set { m_nCoordY = value;} 
    }
    
    public Direction    CubeDirection 
    {
        get { return m_eCubeDirection;} 
        set { m_eCubeDirection = value;} 
    }

    public bool SelfRotation
    {
        get { return m_SelfRotation; }
        set { m_SelfRotation = value; }
    }

    public bool SelfJump
    {
        get { return m_SelfJump; }
        set { m_SelfJump = value; }
    }

    public bool SelfChange
    {
        get { return m_SelfChange; }
        set { m_SelfChange = value; }
    }

    public CubeEnum ChangeToCube
    {
        get { return m_ChangeToCube; }
        set { m_ChangeToCube = value; }
    }

    //--

    public CubeEnum CubeId
    {
        get { return m_CubeId; }
        set { m_CubeId = value; }
    }

    public int PortalCounter
    {
        get { return m_PortalCounter; }
        set { m_PortalCounter = value; }
    }

    //-- 功能函数
    //-----
    //  传入一个初始的朝向，得到一个可能的数据对外
    //-----
    public Vector2 GetOutPutDirection(Vector2 from_direction)
    {
        // Any type without a case below keeps this zero and ends the path.
        Vector2 result_vector2      = Vector2.zero;
        switch (CubeId)
        {
            case CubeEnum.eDirectCube:       //#有方向的普通的块，没连跳/旋转修改方向
                if(SelfJump)                    //#会连跳， 让输出朝向2倍相加
                {
                    // Doubling moves GetNextCube two cells. A tile at (2,3) that faces up with
                    // SelfJump sends the player to (2,5) and skips the cell between.
                    result_vector2 = DirectionToVector2(CubeDirection) * 2f;
                }
                else
                {
                    result_vector2 = DirectionToVector2(CubeDirection);
                }
                break;

            case CubeEnum.eEmptyCube:        //#无方向的普通的块，连跳/旋转反路方向
                if(SelfJump)                    //#会连跳， 让输出朝向2倍相加
                {
                    // Normalizing drops the doubling from a previous jump tile, so an incoming
                    // (0,2) leaves as (0,1).
                    result_vector2 = from_direction.normalized * 2f;
                }
                else
                {
                    result_vector2 = from_direction.normalized;
                }
                break;

            case CubeEnum.e4DirectCube:      //#4方向块，
                // The incoming direction becomes the enum, steps back one value and wraps to
                // eRight below zero. A direction off the four axes first maps to eMax.
                Direction temp_direction = Vector2ToDirection(from_direction);
                temp_direction -= 1;
                if((int)temp_direction < 0)
                {
                    temp_direction = Direction.eRight;
                }
                result_vector2 = DirectionToVector2(temp_direction);//#起始时元数据默认(world坐标系的)朝上,顺时针旋转
                break;

            case CubeEnum.eParkCube:         //#路障使玩家完成了第一阶段
            case CubeEnum.eStartCube:        //#没用的，但可以预计为南柯梦境版本的起点 ，  起始块使玩家完成了第一阶段
            case CubeEnum.eDestCube:         //#这个体现在GamerManage为住，Dest块为终点块，使玩家完成所有步骤，在FirstSelfData里面倒序操纵一次SelfDataChange方法然后重新生成FirstJourney，赢得游戏              
            case CubeEnum.eTrapCube:         //#这个体现在GamerManage中主要是用来判断结束的，外部还有掉落，头部碰撞另有方法
            case CubeEnum.eObstacleCube:     //#障碍不可以穿过  不可以被攻击
                // Zero output stops GeneratePath. The player rests on this tile, or for an
                // obstacle on the tile before it.
                result_vector2 = Vector2.zero;
            break;

            case CubeEnum.ePortalCube:       //#传送门的特别在于2个一组，在该组中取而代之的朝向就是另一个传送门和自己的朝向之差，
                         //#用于处理游戏失败(掉出地图)的情况调整为外部传入朝向
                         //#本身数据独一无二，不需要更改， 传送门使玩家完成所有步骤，在FirstSelfData里面倒序操纵一次SelfDataChange方法然后重新生成FirstJourney，赢得游戏  
                         //#需要和起始点判断现在的方向

                BaseCube opposite_portal = Game.GetInstance().GetOppoPortal(this);
                // The partner is looked up before the counter rises, so a search that matches
                // equal counters sees this portal's earlier count.
                PortalCounter++;
                if(opposite_portal == null)
                {
                   // With no partner, the portal lets the player pass like an empty tile.
                   result_vector2 = from_direction.normalized;                   
                }
                else
                {
                   // The offset is not normalized, so GetNextCube lands directly on the partner.
                   // From (1,2) to a partner at (4,2), the output is (3,0).
                   result_vector2 = new Vector2(opposite_portal.CoordX - CoordX, opposite_portal.CoordY - CoordY);
                }                    
            break;
        }

        return result_vector2;   
    }

    /// <summary>
    /// ////////  _________________________________________________________________________________________________________________
    /// //////// 当走向一个格子，执行完地图生成后的数据 修改类似旋转 连跳 变形等行为，如果需要执行只让自身状态好看的操作，就做在外边触发器
    //           的OutsideTrigger里面
    /// </summary>
    public void DoSelfDataLogic()
    {
        //#进入触发器是状态修改,适配 在SelfData里修改属性并生成的数据 对玩家反馈
        //#比如旋转,和连跳是立即反馈到下一步计算数据的生成,也就有路径形成的play脚本的属性字段了

        // #所以BaseCube封装后的函数都是为玩家反映准备的
        if (SelfRotation)
        {
            // Steps the facing to the next enum value, and reaching eMax wraps to eUp.
            // GetOutPutDirection has already run for this step, so the new facing applies the next
            // time the tile is entered.
            CubeDirection += 1;
            if (CubeDirection >= Direction.eMax)//#修改的朝向大于枚举，转向顶端
            {
                CubeDirection = Direction.eUp;
            }
            GameLog.Log(CoordX + " / " + CoordY + ", 新的方向是 = " + CubeDirection.ToString());
        }

        if (SelfChange)
        {
            // ChangeSelfTo clears all three flags, so a changed tile does not rotate or change
            // again.
            ChangeSelfTo(ChangeToCube);
        }

        //#考虑进入障碍物触发器有特效？   
    }

    public virtual void InsideTrigger()
    {
        //#可以执行进入触发器(OnTrigger)时一些没必要同时在(OnTriger)和离开触发器(OffTriger)后执行的意义
    }
    public virtual void OutsideTrigger()
    {
        GameLog.Log (this.gameObject.name + " 触发 Outside ");

        if (SelfRotation)
        {

            // Turns the icon a further 90 degrees to match the facing step that DoSelfDataLogic
            // made; the argument does not change the result.
            Rotate(true);

        }
        if (m_DoChange)
        {
             m_DoChange = false;
             // Redraws for the new type. Rotate(Direction.eUp) then sets the icon angle from
             // CubeDirection, which ChangeSelfTo reset to eUp.
             ChangeSelfRender();
             Rotate(Direction.eUp);
        }

        //#外部触发器可以执行的是动画效果 像素图变化
        //#考虑离开触发器 图片变化或者带有动画播放？

    }

    public void Awake()
    {
        m_SelfRender = gameObject.GetComponent<SpriteRenderer>();

        // Both child images are optional; a missing child leaves its Image reference null.
        m_LogoTrans = transform.Find("Image_Icon");
        if(m_LogoTrans != null)
        {
            m_LogoRender = m_LogoTrans.GetComponent<Image>();
        }

        m_BaseTrans = transform.Find("Image_Base");
        if(m_BaseTrans != null)
        {
            m_BaseRender = m_BaseTrans.GetComponent<Image>();
        }
        

    }

    //--
    public void Destroy()
    {
        // DestroyImmediate removes the object within this call instead of at the end of the frame.
        DestroyImmediate(this.gameObject);
    }


    public void Init(int x, int y, Direction direction = Direction.eMax)
    {
        CoordX = x;
        CoordY = y;
        CubeDirection = direction;
        // With the default eMax, the icon keeps its prefab rotation.
        Rotate(CubeDirection);
    }

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    public Vector2 DirectionToVector2(Direction direction)
    {
        Vector2 direction_v2 = Vector2.zero;

        switch (direction)
        {
            case Direction.eUp:
                direction_v2 = Vector2.up;
            break;

            case Direction.eDown:
                direction_v2 = Vector2.down;
            break;

            case Direction.eLeft:
                direction_v2 = Vector2.left;
            break;

            case Direction.eRight:
                direction_v2 = Vector2.right;
            break;
        }

        return  direction_v2;
    }

    public Direction Vector2ToDirection(Vector2 v2direction)
    {
        // Normalizing lets a doubled jump vector such as (0,2) still map to eUp. Diagonals and
        // zero return eMax.
        if(v2direction.normalized == Vector2.up)
        {
            return Direction.eUp;
        }
        else if(v2direction.normalized == Vector2.left)
        {
            return Direction.eLeft;
        }
        else if(v2direction.normalized == Vector2.down)
        {
            return Direction.eDown;
        }
        else if(v2direction.normalized == Vector2.right)
        {
            return Direction.eRight;
        }
        else
        {
            return Direction.eMax;
        }
    }
//#根据像素图已经记录的当前的方向状态对块的方向进行旋转
    public void Rotate(Direction direction = Direction.eMax)
    {
        if(direction != Direction.eMax)
        {
            // A jumping direction tile shows a sprite chosen by the argument's numeric value.
            // Other tiles turn the icon 90 degrees per step of CubeDirection, not of the argument.
            if(CubeId == CubeEnum.eDirectCube && SelfJump)
            {
                int big_stage = IcePuzzle.Game.GetInstance().BigStage;

                m_LogoRender.sprite = ResourceLoader.LoadSprite("Images/Game/Season_" + big_stage + "/img_game_" + big_stage + "_jump_direction_" + (int)direction);
            }
            else
            {
                if(m_LogoTrans != null)
                {
                    m_LogoTrans.localEulerAngles = new Vector3(0, 0, ((int)(CubeDirection)) * 90);
                }
            }
        }
    }

    public void Rotate(bool with_action = false)
    {
        if(m_LogoTrans != null)
        {
            // Adds a quarter turn to the icon's current angle without reading CubeDirection.
            m_LogoTrans.localEulerAngles += new Vector3(0, 0, 90);
        }

    }


    public void RandomBaseImage(int big_stage)
    {
        // Range(1,1000) returns 1 to 999, so the index is 1, 2 or 3. For example, 500 gives 500 %
        // 3 + 1 = 3 and loads the _base_3 sprite.
        int start_index = UnityEngine.Random.Range (1,1000) % 3 + 1;


        string image_name = "Images/Game/Season_" + big_stage + "/img_game_" + big_stage + "_base_" + start_index;

        m_BaseRender.sprite = ResourceLoader.LoadSprite(image_name);//#循环随机
    }

    private void ChangeSelfTo(CubeEnum cube_enum)
    {
        // Changing to the same type does nothing and queues no redraw.
        if(cube_enum != CubeId)
        {
            CubeId = cube_enum;
            // The new type faces up with every behaviour flag off, and m_DoChange defers the
            // redraw to OutsideTrigger.
            CubeDirection = Direction.eUp;   
            m_SelfRotation = false;
            m_SelfJump = false;
            m_SelfChange = false;
            m_DoChange = true;
        }
    }

    private void ChangeSelfRender()
    {
        // A tile turned into a trap hides its second base image, shows the trap icon and disables
        // the base image. A tile turned empty hides its icon, and other types keep their look.
        if(CubeId == CubeEnum.eTrapCube)
        {
            Transform base_sec_Tran = transform.Find("Image_Base_Sec");
            if(base_sec_Tran != null)
            {
                base_sec_Tran.gameObject.SetActive(false);
            }
        }

        Transform logo_tran = transform.Find("Image_Icon");
        if(logo_tran != null)
        {
            if(CubeId == CubeEnum.eTrapCube)
            {
                logo_tran.gameObject.SetActive(true);
                int big_stage = IcePuzzle.Game.GetInstance().BigStage;
                string trap_sprite_name = "Images/Game/Season_" + big_stage + "/img_game_" + big_stage + "_trap";
                logo_tran.GetComponent<Image>().sprite = ResourceLoader.LoadSprite(trap_sprite_name);
                m_BaseRender.enabled = false;
                

            }
            else if(CubeId == CubeEnum.eEmptyCube)
            {
                logo_tran.gameObject.SetActive(false);
            }
        }   
    }
}
