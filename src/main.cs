/*
 * Scene entry point. On Start it fetches the Game instance, shows the main UI and sets the main
 * camera's field of view. Each frame it advances the game by the frame time and opens the story UI
 * on F1.
 */
using UnityEngine;
using IcePuzzle;

public class main : MonoBehaviour
{
    Game s_Game = null;

    
    public float DevelopWidth = 768f;
    public float DevelopHeigh = 1366f;

    [HideInInspector]   private float   m_CubeWidthCount = 7f;   //7个魔方
    [HideInInspector]   private float   m_CubeHeightCount = 8f; //8个魔方
    [HideInInspector]   private float   m_StandCubeSize  = 100.0f;//魔方换算成台阶是100宽度
     

    // Start is called before the first frame update
    void Start()
    {
        s_Game = Game.GetInstance();

        UIMgr.GetInstance().Show(UiNames.eMainUi);


        OperateMainCameraSize();
    }

    //-----main摄像头自动调整大小 实现自适应
    void OperateMainCameraSize()
    {

        // The screen size cancels out: width is 100 × Screen.width / 768, so x = 768 / 200 = 3.84
        // and y = 1366 / 200 = 6.83, which gives a field of view of 68.3 with the default fields.
        float width = m_StandCubeSize * m_CubeWidthCount / DevelopWidth * Screen.width / m_CubeWidthCount;
        float height = m_StandCubeSize * m_CubeHeightCount / DevelopHeigh * Screen.height / m_CubeHeightCount;
        float x = Screen.width / width / 2;
        float y = Screen.height / height / 2;

        Camera.main.fieldOfView = Mathf.Max(x,y) *10;
    }

    // Update is called once per frame
    void Update()
    {
        if(s_Game != null)
        {
            s_Game.Update(Time.deltaTime);
        }
        
        if(Input.GetKeyDown(KeyCode.F1))
        {
            GameLog.Log("开始测试剧情UI");

            UIMgr.GetInstance().Show(UiNames.eStoryUI);
        }
    }
}
