/*
 * Sorts the screen into one of four orientation classes from its width and height, and notifies
 * listeners when the class or the pixel size changes. Awake takes the first reading, then
 * LateUpdate rereads Screen every frame. It raises OnChangeOrientation when the class changes and
 * OnChangeScreenSize on any size change. Width, Height and curScreenOrientation are static, so any
 * reader sees the latest frame's values.
 */
using UnityEngine;
using System;

public enum ScreenOrient
{
    Landscape = 0,
    Portrait = 1,
    iPadLandscape = 2, //landscape aspect ratio 4:3
    iPadPortrait = 3 //portrait aspect ratio 3:4
}

public class ScreenOrientationsController : MonoBehaviour {

    public static int Width { get; private set; }
    public static int Height { get; private set; }
    public static ScreenOrient curScreenOrientation { get; private set; }

    /// <summary>
    /// When set, every classification returns Portrait whatever the screen size.
    /// </summary>
    public bool _forcePortrait = false;

    public static bool isPortrait { get { return curScreenOrientation == ScreenOrient.iPadPortrait || curScreenOrientation == ScreenOrient.Portrait; } }

    /// <summary>
    /// Both events start with an empty delegate, so raising them needs no null check when nothing
    /// is subscribed.
    /// </summary>
    public static event Action<ScreenOrient> OnChangeOrientation = delegate { };
    
    void Awake()
    { //определяем текущий тип разрешения
        Width = Screen.width;
        Height = Screen.height;
        curScreenOrientation = CalcScreenOrientation();   
    }

    public static event Action OnChangeScreenSize = new Action(() => {});

    void LateUpdate() //проверяем каждый кадр, не изменилось ли разрешение
    {
        int oldWidth = Width;
        int oldHeight = Height;
        Width = Screen.width;
        Height = Screen.height;
        ScreenOrient newScreenOrientation = CalcScreenOrientation();
        if (curScreenOrientation != newScreenOrientation)
        {   //если тип разрешения изменился, вызываем евент
            curScreenOrientation = newScreenOrientation;
            Debug.Log("ScreenOrientationsController - Toggle Screen Orientation : " + newScreenOrientation);
            OnChangeOrientation(newScreenOrientation);
        }

        if (Screen.width != oldWidth || Screen.height != oldHeight)
        {
            OnChangeScreenSize();
        }
    }

    ScreenOrient CalcScreenOrientation()
    { //определяем текущий тип разрешения
        if (_forcePortrait)
            return ScreenOrient.Portrait;

        ScreenOrient result;
        if (Width > Height) //landscape
        {
            // The short-to-long side ratio is rounded to two decimals, and only exactly 0.75
            // counts as 4:3. For example, 2048x1536 gives 0.75 and the iPad class, while 1920x1080
            // gives 0.56 and plain Landscape.
            double value = Math.Round((float)Height / Width, 2);
            result = value == 0.75 /*4:3*/ ? ScreenOrient.iPadLandscape : ScreenOrient.Landscape;
        }
        else //portrait
        {
            // Equal width and height also take this branch, which gives 1.0 and therefore
            // Portrait.
            double value = Math.Round((float)Width / Height, 2);
            result = value == 0.75 /*3:4*/ ? ScreenOrient.iPadPortrait : ScreenOrient.Portrait;
        }
        return result;
    }
}
