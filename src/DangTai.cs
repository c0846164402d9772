/*
 * Shows a loading indicator as a spinning sprite. The Create and CreateInGame factories
 * instantiate a prefab under a given parent, or under the object tagged Popup, and store it in
 * currentDangTai. Each new indicator destroys the previous one, so at most one is tracked.
 * ReleaseObject removes the tracked one.
 */
using UnityEngine;


public class DangTai : MonoBehaviour
{
    /// <summary>
    /// The indicator created most recently. ReleaseObject destroys it and clears this field.
    /// </summary>
    public static DangTai currentDangTai;

    public UILabel label;
    public UISprite sprite;

    private float rot;

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        if (label == null)
        {
            return;
        }

        if (sprite == null)
        {
            return;
        }

        // Rotates in 30-degree steps rather than smoothly: at 270 degrees per second, a step is
        // due every 1/9 second. At most one step happens per frame, and any leftover angle carries
        // over in rot.
        rot += -270.0f * Time.deltaTime;

        if (rot <= -30.0f)
        {
            sprite.cachedTransform.Rotate(new Vector3(0.0f, 0.0f, -30.0f));
            rot += 30.0f;
        }
    }

    public void Visible(bool flag)
    {
        NGUITools.SetActive(this.gameObject, flag);
    }

    public void SetLabel(string text, params object[] param)
    {
    }

    public static DangTai Create(Transform parents, string text, params object[] list)
    {
        GameObject instObj = (GameObject)Instantiate(Resources.Load("UI/Prefabs/DangTai"));

        instObj.transform.parent = parents;
        // Uses z = -100 here, while CreateInGame uses -10.
        instObj.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
        instObj.transform.localScale = Vector3.one;

        DangTai comp = instObj.GetComponent<DangTai>();

        comp.SetLabel(string.Format(text, list));

        // Runs after the new instance exists but before currentDangTai is reassigned, so only the
        // previous indicator is destroyed.
        ReleaseObject();

        currentDangTai = comp;

        return comp;
    }

    public static DangTai Create(string text, params object[] list)
    {
        GameObject popupParent = GameObject.FindGameObjectWithTag("Popup");
        // With no object tagged Popup, the parent is null and the indicator sits at the scene
        // root.
        return Create(popupParent != null ? popupParent.transform : null, text, list);
    }

    public static DangTai CreateInGame(string text, params object[] list)
    {
        GameObject popupParent = GameObject.FindGameObjectWithTag("Popup");
        return CreateInGame(popupParent != null ? popupParent.transform : null, text, list);
    }

    public static DangTai CreateInGame(Transform parents, string text, params object[] list)
    {
        GameObject instObj = (GameObject)Instantiate(Resources.Load("UI/Prefabs/DangTaiInGame"));

        instObj.transform.parent = parents;
        instObj.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f); // 메세지박스보다 위에 있어야 한다.
        instObj.transform.localScale = Vector3.one;

        DangTai comp = instObj.GetComponent<DangTai>();

        comp.SetLabel(string.Format(text, list));

        ReleaseObject();

        currentDangTai = comp;

        return comp;
    }

    /// <summary>
    /// 예약된 객체들을 삭제함
    /// </summary>
    public static void ReleaseObject()
    {
        if (currentDangTai == null)
        {
            return;
        }

        Destroy(currentDangTai.gameObject);
        currentDangTai = null;
    }
};
