/*
 * Drives the character cube by cube along a path supplied by Game, using a three-state machine.
 * MoveWithPath sets ePrepared. Update then takes the current target, fires the old cube's leave
 * trigger, picks a move type, switches to eMoving and starts the StartMove coroutine. The
 * coroutine advances the player each frame until ground distance covers the leg. It then snaps to
 * the target, fires the triggers, advances the index and returns to ePrepared, so Update starts
 * the next leg. Running out of path, or an obstacle at a leg's start, returns the player to eIdle,
 * the only state in which CanMove accepts a new path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

namespace IcePuzzle
{
    /// <summary>
    /// 角色类：用来控制角色操作
    /// </summary>
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// A step leg moves m_MoveDirection * deltaTime * m_Speed per frame, so it takes about 1 /
        /// 3.2 ≈ 0.31 seconds whatever its length.
        /// </summary>
        private float m_Speed = 3.2f;//移动的速度

        //状态：闲置，准备移动，移动中
        private RoleState m_State = RoleState.eIdle;

        //私有变量
        //当前路径列表（这就是此游戏的核心之一）
        private List<PathUnit> m_Path;
        //当前在行走路径方格列表中的index
        private int m_CurPathIndex;
        //当前角色的位置砖块
        private BaseCube m_CurLocateCube;
        private Vector3 m_MoveStartPos;//移动开始的位置
        private Vector3 m_MoveDirection;//移动过程的方向向量
        /// <summary>
        /// This is subtracted from the position whenever progress is measured, so the vertical arc
        /// does not count toward the leg.
        /// </summary>
        private Vector3 m_JumpLift;//本段跳跃累计的抬升
        /// <summary>
        /// This holds the running leg so StopPlayerCoroutine can stop it; it is null when no leg is
        /// running.
        /// </summary>
        private Coroutine m_MoveCoroutine;//移动过程的携程
        //角色的运动方式
        private PlayerMoveType m_MoveType;

        //游戏是否暂停，由玩家操作决定
        private bool m_Pause = false;

        // 恢复
        public void Resume()
        {
            m_Pause = false;
        }

        // 暂停
        public void Pause()
        {
            // Pausing only sets the flag. StartMove keeps yielding without moving, and the state
            // stays eMoving, so CanMove remains false while paused.
            m_Pause = true;
        }

        // 伪构造函数
        public void Init(BaseCube start_cube,int big_stage)
        {
            m_CurLocateCube = start_cube;
            m_State = RoleState.eIdle;
            m_Path = null;
            m_CurPathIndex = 0;
            // Any running leg is stopped before the player is moved back to the start cube.
            StopPlayerCoroutine();
            SetToStartPoint();
            SetImage(big_stage);
        }

        // 设置位置/起点
        public void SetToStartPoint()
        {
            transform.position = m_CurLocateCube.GetPosition();
        }

        /// <summary>
        /// 角色是否可以开始移动
        /// </summary> 
        public bool CanMove()
        {
            return m_State == RoleState.eIdle;
        }

        /// <summary>
        /// 移动（既设置角色准备移动的状态为真，会自动触发角色开始移动）
        /// </summary>
        public void MoveWithPath(List<PathUnit> path)
        {
            // An empty path is ignored and the state is left as it was.
            if (path.Count > 0)
            {
                m_Path = path;
                m_CurPathIndex = 0;
                // Nothing moves yet. The next Update sees ePrepared and begins the first leg.
                m_State = RoleState.ePrepared;
            }
        }
        //移除自身
        public void Destroy()
        {
            DestroyImmediate(gameObject);
        }
        //取当前需要移动到的地方
        private BaseCube GetTargetCube()
        {
            // Returning null once the index passes the end is how Update learns the path is
            // finished.
            if (m_CurPathIndex < m_Path.Count)
            {
                return m_Path[m_CurPathIndex].cube;
            }
            return null;
        }
        /// <summary>
        /// 设置角色图片
        /// </summary>
        private void SetImage(int big_stage)
        {
            Transform root = transform.Find("Node_Root/gb_Img_Role");
            Transform light = transform.Find("Node_Root/gb_Img_Role/gb_Img_Light");
            Transform shadow = transform.Find("Node_Root/gb_Img_Shadow");

            // Each sprite path appends the big stage number; for example, stage 2 loads
            // PlayerImagePath + "2".
            string path = GameConfig.PlayerImagePath + big_stage;
            root.GetComponent<Image>().sprite = ResourceLoader.LoadSprite(path);
            string lightpath = GameConfig.PlayerHeadImagePath + big_stage;
            light.GetComponent<Image>().sprite = ResourceLoader.LoadSprite(lightpath);
            string shadowpath = GameConfig.PlayerShadowImagePath + big_stage;
            shadow.GetComponent<Image>().sprite = ResourceLoader.LoadSprite(shadowpath);
        }
        #region 内部更新移动逻辑
        // 自身更新
        void Update()
        {
            //走完所有的步数后闲置
            //走到一个格子，先判断是否可达（不可达时，退出此次寻路，刷新角色状态至闲置）
            if (m_State == RoleState.ePrepared)
            {
                // A null target means the path is exhausted, and an obstacle at leg start ends the
                // path too; both send the player to eIdle without leaving the current cube.
                BaseCube target = GetTargetCube();
                //目标存在且为可达砖块，正常寻路
                if (target != null && target.CubeId != CubeEnum.eObstacleCube)
                {
                    //从先前砖块离开
                    if (m_CurLocateCube != null)
                        m_CurLocateCube.OutsideTrigger();
                    //运动方式设置
                    m_MoveType = GetMoveType();
                    // GetMoveType has already read the departing cube and the target. The state
                    // must be eMoving before the coroutine starts, because StartMove loops only
                    // while it holds.
                    m_State = RoleState.eMoving;

                    m_MoveStartPos = transform.position;
                    m_JumpLift = Vector3.zero;
                    // The leg vector is fixed at leg start. For example, from (0,0,0) to (1,0,0)
                    // it is (1,0,0), and the leg ends once ground distance reaches 1.
                    m_MoveDirection = target.GetPosition() - transform.position;

                    m_MoveCoroutine = StartCoroutine(StartMove());//开启移动
                    GameLog.Log("开启移动携程");
                }
                else
                {
                    m_State = RoleState.eIdle;
                    GameLog.Log("结束所有携程移动");
                }
            }
        }
        //启动移动（开启协程）
        IEnumerator StartMove()
        {
            // Each pass of this loop is one frame. While paused, the loop keeps yielding without
            // moving anything.
            while (m_State == RoleState.eMoving)
            {
                //非暂停状态下才可以移动
                if (!m_Pause)
                {
                    BaseCube target = GetTargetCube();//终点砖块
                    Vector3 targetPosition = target.transform.position;//终点坐标点

                    //根据目标砖块翻转角色朝向
                    DoFlip(target);

                    // An obstacle is not entered: its InsideTrigger fires, the player stays on the
                    // current cube, and the index moves on for Update to examine the next entry.
                    if (target.CubeId == CubeEnum.eObstacleCube)//如果是障碍物砖块
                    {
                        target.InsideTrigger();//则只触发砖块的移入响应
                        StopPlayerCoroutine();
                        GameLog.Log("关闭移动携程");
                        m_CurPathIndex++;
                        m_State = RoleState.ePrepared;
                    }
                    else//走的下一个砖块是正常的砖块
                    {
                        //跳转过程中角色的偏移位置
                        Vector3 jumpPosOffset = Vector3.zero;
                        //一般的步步为驿动画
                        if (m_MoveType == PlayerMoveType.eStepByStep)
                        {
                            //直接朝下一个砖块移动
                            //移动演示：平滑移动
                            transform.position = transform.position + m_MoveDirection * Time.deltaTime * m_Speed;
                        }
                        else if (m_MoveType == PlayerMoveType.eJump)//角色自带跳转属性
                        {
                            //行走距离数值匹配，跳跃高度数值匹配
                            float multiple = Time.deltaTime * m_Speed * 2f / 3f;
                            //方向向量
                            Vector3 normalMove = m_MoveDirection * multiple;
                            // The lift per frame is 3.5 times the horizontal multiple, along
                            // Vector3.back. After 4.3/5 of the ground distance is covered, the
                            // sign flips and the player descends. Horizontal progress is 3.2 * 2 /
                            // 3 ≈ 2.13 legs per second, so a jump leg lasts about 0.47 seconds.
                            jumpPosOffset = Vector3.back * 3.5f * multiple;
                            if ((transform.position - m_JumpLift - m_MoveStartPos).magnitude >= (m_MoveDirection.magnitude * 4.3 / 5))
                            {
                                jumpPosOffset = -1f * jumpPosOffset;
                            }
                            //跳转动画演示：平滑过度
                            transform.position = transform.position + normalMove + jumpPosOffset;
                            // The lift total is kept so the distance checks can remove it.
                            m_JumpLift += jumpPosOffset;
                            //执行跳转表现
                            DoJump();
                        }
                        //传送门的运动函数
                        else if (m_MoveType == PlayerMoveType.ePortal)
                        {
                            // A portal leg places the player on the target at once, with no
                            // in-between frames.
                            transform.position = targetPosition;
                        }

                        // The lift gathered over the leg is removed before measuring, so arrival
                        // depends only on ground distance.
                        float len = (transform.position - m_JumpLift - m_MoveStartPos).magnitude;
                        //判断是否超过目标位置
                        if (len >= m_MoveDirection.magnitude)
                        {
                            // On arrival, the order is: sound, win/lose check, enter trigger, then
                            // the current cube is updated. IsWinOrLose reads the entry at the
                            // current index, so it must run before the index advances.
                            AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect_role_move", 1f);
                            IsWinOrLose();
                            target.InsideTrigger();
                            m_CurLocateCube = target;

                            // Snapping to the target removes the last frame's overshoot and any
                            // leftover jump lift.
                            transform.position = targetPosition;

                            StopPlayerCoroutine();
                            GameLog.Log("关闭移动携程");
                            // Back in ePrepared, the next Update starts the following leg, or goes
                            // idle at the end of the path.
                            m_CurPathIndex++;//当前路线所到砖块位置后移一位
                            m_State = RoleState.ePrepared;
                        }
                    }
                }
                yield return null;
            }
        }
        //此处是表现游戏角色要素，各游戏不相同
        private void DoJump()
        {
            //向上弹起一下

            Transform bg = transform.Find("Node_Root/gb_Img_Shadow");
            Transform role = transform.Find("Node_Root/gb_Img_Role");
            // The role scales to 1.15 and back while the shadow shrinks to 0.5 and back, each half
            // lasting 0.025 seconds. These tweens are created anew on every frame of a jump leg.
            Tweener scale2 = role.DOScale(1.15f, 0.025f);
            Tweener scale3 = role.DOScale(1f, 0.025f).SetDelay(0.025f);
            Tweener scale4 = bg.DOScale(0.5f, 0.025f);
            Tweener scale5 = bg.DOScale(1f, 0.025f).SetDelay(0.025f);
            scale2.SetAutoKill(true);
            scale3.SetAutoKill(true);
            scale4.SetAutoKill(true);
            scale5.SetAutoKill(true);
            scale2.Play();
            scale3.Play();
            scale4.Play();
            scale5.Play();
        }

        //此处是表现游戏游戏胜利要素，各游戏不相同
        public void DoWin()
        {
        }
        //此处是表现游戏失败要素，各游戏不相同
        public void DoLose()
        {
        }
        //翻转游戏角色
        private void DoFlip(BaseCube target)
        {
            int target_coordx = target.CoordX;
            int loc_coordx = m_CurLocateCube.CoordX;
            float targetAxis = transform.localScale.x;
            // Moving to a larger column faces right and a smaller one faces left; for example,
            // column 3 to 1 sets x scale to -1. Same-column moves keep the current facing, and y
            // and z scale are always set to 1.
            if (target_coordx > loc_coordx)
            {
                targetAxis = 1f;
            }
            else if (target_coordx < loc_coordx)
            {
                targetAxis = -1f;
            }
            transform.localScale = new Vector3(targetAxis, 1f, 1f);
        }
        //停止携程
        private void StopPlayerCoroutine()
        {
            // This does nothing when no leg is running, so Init can call it unconditionally.
            if (m_MoveCoroutine != null)
            {
                StopCoroutine(m_MoveCoroutine);
                m_MoveCoroutine = null;
            }
        }
        //获取角色的运动方式
        private PlayerMoveType GetMoveType()
        {
            // Portal travel needs portal cubes at both ends. Otherwise, a start cube with SelfJump
            // gives a jump whatever the target, and every other case is a plain step.
            if (m_CurLocateCube.CubeId == CubeEnum.ePortalCube && GetTargetCube().CubeId == CubeEnum.ePortalCube)
                return PlayerMoveType.ePortal;
            if (m_CurLocateCube.SelfJump == true)//起始点有弹弓属性，不论终点是什么
                return PlayerMoveType.eJump;
            return PlayerMoveType.eStepByStep;
        }
        //是否到达了胜利砖块或者失败砖块
        private bool IsWinOrLose()
        {
            // StartMove ignores the return value, so the Win and Lose calls are the only effect.
            if (m_Path[m_CurPathIndex].state == GameWinLose.Win)
            {
                Game.GetInstance().Win();
                return true;
            }
            else if (m_Path[m_CurPathIndex].state == GameWinLose.Lose)
            {
                Game.GetInstance().Lose();
                return true;
            }
            return false;
        }
    }
    #endregion
}
