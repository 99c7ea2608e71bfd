/*
 * Turns player input into single-direction move requests for Game. On macOS and Windows, arrow-key
 * presses map straight to directions. On Android and iPhone, the first touch is tracked: its start
 * point is recorded at Began, and Moved time is summed until it passes 0.03 seconds. The dominant
 * axis of the offset then decides one swipe direction. m_bMoveTrigged allows one move per finger
 * contact until Ended or Canceled resets the state. Game.Update calls this only while the game is
 * alive.
 */
namespace IcePuzzle
{
    using UnityEngine;

    public class GameTouch
    {
        /// <summary>
        /// 玩家按键按下的坐标
        /// </summary>
        private Vector2 m_pTouchPosition = Vector2.zero;

        /// <summary>
        /// This is set once a swipe fires, so each finger contact yields at most one move, however
        /// long the finger keeps moving.
        /// </summary>
        private bool m_bMoveTrigged = false;

        /// <summary>
        /// This is the Moved-phase time, in seconds, that must be exceeded before the swipe
        /// direction is read.
        /// </summary>
        private const float m_OffsetTime = 0.03f;
        /// <summary>
        /// Moved-phase time accumulated before a swipe is judged; it is reset to zero each time a
        /// move fires and when the finger lifts.
        /// </summary>
        private float m_Time = 0.0f;  //记录滑动时间用的 要置0

        public void Update(float dt)
        {
            RuntimePlatform platform = Application.platform;
            //为了方便PC调试，对键盘按键也做了响应
            if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.WindowsPlayer)
            {
                // The else-if chain handles at most one arrow key per frame, checked in the order
                // up, down, left, right.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                    Game.GetInstance().MoveTo(Vector2.up);
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                    Game.GetInstance().MoveTo(Vector2.down);
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                    Game.GetInstance().MoveTo(Vector2.left);
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                    Game.GetInstance().MoveTo(Vector2.right);
            }
            else if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0) //大于0表示有手指在屏幕上
                {
                    // Only the first finger is read, and other touches are ignored.
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        m_pTouchPosition = touch.position;
                    }
                    if (touch.phase == TouchPhase.Moved)
                    {
                        m_Time += dt;
                        // A zero start position counts as "no start recorded", so a Moved phase
                        // without a seen Began never fires; a touch that truly began at the screen
                        // origin is ignored too.
                        if (m_Time > m_OffsetTime && !m_bMoveTrigged && m_pTouchPosition != Vector2.zero)
                        {
                            m_Time = 0.0f;
                            m_bMoveTrigged = true;
                            float offset_X = touch.position.x - m_pTouchPosition.x;
                            float offset_Y = touch.position.y - m_pTouchPosition.y;
                            float abs_x = Mathf.Abs(offset_X);
                            float abs_y = Mathf.Abs(offset_Y);
                            // Equal magnitudes fall to the vertical branch. For example, offset
                            // (30, -40) gives 30 against 40 and reads as down, while (50, 10)
                            // reads as right.
                            if (abs_x > abs_y)//滑动范围X轴大于Y轴，认定为是左右滑动
                            {
                                // A zero offset on the chosen axis counts as right or up, because
                                // the checks use >=.
                                if (offset_X >= 0)
                                {
                                    Game.GetInstance().MoveTo(Vector2.right);
                                }
                                else
                                {
                                    Game.GetInstance().MoveTo(Vector2.left);
                                }
                            }
                            else//Y轴滑动范围大于X轴，上下滑动
                            {
                                if (offset_Y >= 0)
                                {
                                    Game.GetInstance().MoveTo(Vector2.up);
                                }
                                else
                                {
                                    Game.GetInstance().MoveTo(Vector2.down);
                                }
                            }
                        }
                    }
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        //took the finger off， reset the flag
                        m_pTouchPosition = Vector2.zero;
                        m_bMoveTrigged = false;
                        m_Time = 0.0f;
                    }
                }
            }
        }
    }
}
