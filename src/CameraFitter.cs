/*
 * Shrinks a camera's viewport rectangle so that a 768×1366 reference layout keeps its aspect ratio
 * on any screen, with bars on the longer side. The ratios are static fields computed once, when
 * the class is first used, from the screen size at that time. Awake applies them to the two
 * assigned cameras.
 */
using UnityEngine;

//--配合当前项目配置文件的相机自动截取

public class CameraFitter : MonoBehaviour {

    //------开发者设置的摄像机参考宽高，改动后其自动计算适配
    public static  float DevelopWidth = 768f;
    public static  float DevelopHeigh = 1366f;
    //------开发者设置的摄像机参考宽高 Rate
    public static  float DevelopRate = DevelopHeigh / DevelopWidth;
    //------实机的摄像机宽高
    public static  int curScreenHeight = Screen.height;
    public static  int curScreenWidth = Screen.width;
    //------实机的宽高 Rate
    public static float ScreenRate = (float)Screen.height / (float)Screen.width;
    //------实机是扁长还是宽大
    public static float cameraRectHeightRate = DevelopHeigh / (DevelopWidth / Screen.width * Screen.height);
    /// <summary>
    /// On a 1080×2340 screen, ScreenRate 2.17 exceeds DevelopRate 1.78. So cameraRectHeightRate =
    /// 1366 / (768 / 1080 × 2340) = 1366 / 1664 ≈ 0.82, which gives a rect with y ≈ 0.09 and height
    /// ≈ 0.82.
    /// </summary>
    public static float cameraRectWidthRate = DevelopWidth / (DevelopHeigh / Screen.height * Screen.width);

    public Camera m_Camera;
    public Camera m_UICamera;

    //------适配摄像机的矩形裁切区域
    public void FitCamera(Camera camera)
    {
        //开发机没手机屏幕那么扁长，需要在上下截取
        if (DevelopRate <= ScreenRate)
        {
            //计算比值，
            // y = 0;
            // h = （1-截取的高度 / 相机之前总高度） / 2
            //x   = 0
            //w   = 1
            camera.rect = new Rect(0, (1 - cameraRectHeightRate)/2, 1, cameraRectHeightRate);
        }
        else//开发机没时下屏幕那么宽大，需要四周截取
        {
            //计算比值，
            //x = （1-截取的宽度 / 相机之前总宽度） / 2
            //w = （之前总宽度 - 截取的宽度(左右均匀)） / 相机之前总宽度
            //y = 0；
            //h = 1；
            camera.rect = new Rect((1 - cameraRectWidthRate)/2, 0, cameraRectWidthRate, 1);
        }

    }


    void Awake()
    {
       if(m_Camera != null)
       {
            FitCamera(m_Camera);
       }

       if(m_UICamera != null)
       {
           FitCamera(m_UICamera);
       }
    }

}
