/*
 * A progress marker that slides a car icon along a 230-unit bar according to
 * DoQuanLy.GetNextOilLength. While isInit is set, the icon only moves forward. When the value
 * drops, the icon snaps to the end and the HUD switches to blinking the car and end icons. Init
 * restores the starting state.
 */
using UnityEngine;

public class DichDenHUD : MonoBehaviour
{
    private readonly float startPosition = 0.0f; // 이미지 시작 위치
    private readonly float imageLength = 230.0f; // 이미지 끝 위치

    public UISprite carIcon;
    private float prevLength;

    private DoQuanLy itemGroup;

    public UISprite carIconW;
    public UISprite endIconW;

    public UISprite sideUI;
    public Color sideUIColor;

    private float delayTime;

    private bool isInit;
    // Use this for initialization
    void Start()
    {
        Init();
        itemGroup = FindObjectOfType(typeof(DoQuanLy)) as DoQuanLy;
    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame, so the DoQuanLy found in Start must exist.
        float nextOilLength = itemGroup.GetNextOilLength();

        if (isInit == true)
        {
            if (prevLength < nextOilLength)
            {
                Vector3 pos = carIcon.cachedTransform.localPosition;

                // The value is used as a fraction of the bar; for example, 0.5 gives x = 0 + 230 ×
                // 0.5 = 115.
                pos.x = startPosition + imageLength * nextOilLength;

                carIcon.cachedTransform.localPosition = pos;

                prevLength = nextOilLength;
            }
            else if (prevLength > nextOilLength)
            {
                // A drop below the last value is treated as arrival. The icon is pinned at 230 and
                // isInit is cleared, so later values are ignored until Init is called.
                Vector3 pos = carIcon.cachedTransform.localPosition;

                pos.x = startPosition + imageLength;

                carIcon.cachedTransform.localPosition = pos;
                isInit = false;
            }
        }
        else
        {
            delayTime += Time.deltaTime;

            // 마지막 도착하면 " 아이콘만 깜박거림..
            if (delayTime >= 0.2f)
            {
                carIconW.enabled = !carIconW.enabled;
                endIconW.enabled = !endIconW.enabled;

                delayTime = 0.0f;

                // sideUI takes sideUIColor while the car icon is hidden and white otherwise, so it
                // flashes in step every 0.2 s.
                sideUI.color = carIconW.enabled == false ? sideUIColor : Color.white;
            }
        }
    }

    public void Init()
    {
        Vector3 pos = carIcon.cachedTransform.localPosition;

        pos.x = startPosition;

        carIcon.cachedTransform.localPosition = pos;

        prevLength = 0.0f;
        delayTime = 0.0f;

        carIconW.enabled = false;
        endIconW.enabled = false;
        sideUI.color = Color.white;

        isInit = true;
    }
}
