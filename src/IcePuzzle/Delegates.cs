/*
 * Declares callback signatures with no arguments, a UI page, a GameObject with an index, or an
 * index.
 */
using UnityEngine;
namespace IcePuzzle
{
    public delegate void CallbackWithOutObject();
    public delegate void CallbackWithUi(BaseUI ui);
    public delegate void CallbackWithObject(GameObject obj,int index);
    public delegate void CallbackWithIndex(int index);
    //消息委托处理函数
    public delegate void MyDelegate();
}
