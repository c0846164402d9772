/*
 * Looks up child UILabel and UILocalize components by GameObject name and sets their text,
 * localization key or color. Both name tables are built lazily on first use, or by Init, from the
 * components present at that moment, so children added later are not found. Start switches
 * Localization to Vietnamese. The setters log a warning and change nothing when a name is not
 * found.
 */
using UnityEngine;
using System.Collections;


public class DichThuatQuanLy : MonoBehaviour
{
    Hashtable localPool;
    Hashtable labelPool;

    public UILabel[] label;

    public static Localization CreateLocalizeObject()
    {
        Localization localize = Localization.instance;

        // Switches the shared Localization instance to this language, replacing whatever was
        // selected before.
        localize.currentLanguage = "Vietnamese";

		return localize;
	}

    public UILocalize[] localize;

    // Use this for initialization
    void Start()
    {
        CreateLocalizeObject();
    }

    public void Init()
    {
        CreateDichThuatQuanLy();
        CreateLabelPool();
    }

    void CreateDichThuatQuanLy()
    {
        // Built only once; later calls keep the first table.
        if (localPool == null)
        {
            localPool = new Hashtable();

            InitLocalize();
        }
    }

    void CreateLabelPool()
    {
        if (labelPool == null)
        {
            labelPool = new Hashtable();

            InitLabel();
        }
    }

    void InitLocalize()
    {
        localize = GetComponentsInChildren<UILocalize>();

        foreach (UILocalize loc in localize)
        {
            // A duplicate name pauses the editor through Debug.Break, and the later component
            // replaces the earlier one in the table.
            if (localPool.Contains(loc.name))
            {
                Debug.LogWarning("[DichThuatQuanLy::Start] Same is Localize Label Name!(" + loc.name + ")" + "Excute GameObject : " + this.name);

                Debug.Break();
			}

            localPool[loc.name] = loc;
        }
    }

    void InitLabel()
    {
        label = GetComponentsInChildren<UILabel>();

        foreach (UILabel lab in label)
        {
            if (labelPool.Contains(lab.name))
            {
                Debug.LogWarning("[DichThuatQuanLy::Start] Same is Label Name!(" + lab.name + ")" + "Excute GameObject : " + this.name);

                Debug.Break();
            }

            labelPool[lab.name] = lab;
        }
    }

    public UILabel GetLabel(string name)
    {
        CreateLabelPool();

        if (labelPool.Contains(name))
        {
            return (UILabel)labelPool[name];
        }

        return null;
    }

    public UILocalize GetLocalize(string name)
    {
        CreateDichThuatQuanLy();

        if (localPool.Contains(name))
        {
            return (UILocalize)localPool[name];
        }

        return null;
    }

    public void SetLabelActive(string name, bool flag)
    {
        CreateLabelPool();

        if (labelPool.Contains(name))
        {
            
        }
    }

    /// <summary>
    /// comment is a format string; for example, "{0} pts" with 30 gives "30 pts".
    /// </summary>
    public void SetLabel(string name, string comment, params object[] param)
    {
        CreateLabelPool();
        UILabel lab = GetLabel(name);

        if (lab != null)
        {
            lab.text = string.Format(comment, param);
        }
        else
        {
            Debug.LogWarning("[DichThuatQuanLy::SetLabel] Not Find label : " + name);
        }
    }

    public void SetLocalize(string name, string key, params object[] param)
    {
        CreateDichThuatQuanLy();
        UILocalize localize = GetLocalize(name);
        // Both lookups use the same name, so the UILocalize and the UILabel must be found under
        // that name.
        UILabel label = GetLabel(name);

        if (localize != null && label != null)
        {
            localize.key = key;

            localize.Localize();
            
            // The label's current text serves as the format string, so a text of "Lv {0}" with 5
            // becomes "Lv 5".
            label.text = string.Format(label.text, param);
        }
        else
        {
            Debug.LogWarning("name : " + name + "Not find");
        }
    }

    public void SetColor(string name, Color color)
    {
        CreateDichThuatQuanLy();
        // GetLabel builds the label table itself when it is missing.
        UILabel label = GetLabel(name);

        if (label != null)
        {
            label.color = color;
        }
        else
        {
            Debug.LogWarning("[DichThuatQuanLy::SetColor] Not Find label : " + name);
        }
    }
}
