/*
 * Keeps the NGUI UIRoot's manual height matched to a 1280x720 layout and records the centred
 * screen rectangle of that aspect. Awake and Update recompute only when the root is not automatic,
 * and Update does so only after the screen size changes. ExecuteInEditMode makes this run in the
 * editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SuaLoiPhanGiai : MonoBehaviour
{
    // 기기마다 다른 화면 비율로 붕 떠보이는 것처럼 보이는 UI 문제 해결하기 위해 코드 추가
    static public Vector2 defaultResolution = new Vector2(1280, 720); //default resolution index
    UIRoot root;

    Rect mScreen = new Rect();
    public Rect realScreenRect
    {
        get
        {
            return mScreen;
        }
    }

    void Awake()
    {
        root = GetComponent<UIRoot>();
        if (!root.automatic)
        {
            CalcManualHeight();
        }
    }

    Vector2 oldScreenSize = Vector2.zero;
    void Update()
    {
        if (root.automatic)
        {
            return;
        }

        if (!Mathf.Approximately(oldScreenSize.x, Screen.width) || !Mathf.Approximately(oldScreenSize.y, Screen.height))
        {
            CalcManualHeight();
        }
    }

    /// <summary>
    /// Wider screens keep their height and get bars at the sides: at 2400x1080 the rect is 1920
    /// wide at x 240 and manualHeight is 720. Taller screens keep their width: at 1440x1080
    /// manualHeight is 960 and the rect is 810 high at y 135. Adding 0.5 before the cast rounds to
    /// the nearest integer.
    /// </summary>
    private void CalcManualHeight()
    {
        float ratioDefaultResolution = defaultResolution.x / defaultResolution.y;
        float ratioScreen = (float)Screen.width / (float)Screen.height;

        if (ratioDefaultResolution < ratioScreen)
        {
            root.manualHeight = (int)(Screen.height * defaultResolution.x / (Screen.height * ratioDefaultResolution) + 0.5f);
            mScreen.height = Screen.height;
            mScreen.width = Screen.height * ratioDefaultResolution;
            mScreen.x = (Screen.width - mScreen.width) * 0.5f;
            mScreen.y = 0;
        }
        else
        {
            root.manualHeight = (int)(Screen.height * defaultResolution.x / Screen.width + 0.5f);
            mScreen.width = Screen.width;
            mScreen.height = Screen.width / ratioDefaultResolution;
            mScreen.x = 0;
            mScreen.y = (Screen.height - mScreen.height) * 0.5f;
        }

        oldScreenSize = new Vector2(Screen.width, Screen.height);
    }
}
