/*
 * Scrolls an endless road built from pooled background segments. Two segments are live at a time
 * and are placed end to end along z. SetScroll moves both toward negative z, and Update retires
 * the front one once the one behind it crosses z = 0. Start must run first: it preloads every
 * theme's segments and the tunnel pieces as inactive instances, then fills both slots.
 * NextMapTheme inserts the tunnel sequence, after which GetNextMap moves on to the next theme in
 * mapThemeOrder, wrapping around. Two ground particle systems are tuned from the speed in
 * SetScroll.
 */
using UnityEngine;
using System.Collections;

public class CanhNen : MonoBehaviour
{
    public static readonly float lineSpace = 1.8f;
    /// <summary>
    /// Length of one segment along z. Consecutive segments are spaced by this minus 0.3, so they
    /// overlap slightly.
    /// </summary>
    const float m_fBlockSize = 180f;

    public GameObject mapAttachedObject;

    GameObject currentMap;
    GameObject nextMap;

    public MapThemeData[] mapThemeOrder;
    /// <summary>
    /// Counts the segments handed out from mapList. It is taken modulo the list size, so a theme
    /// repeats its segments in order.
    /// </summary>
    int mapLoopIndex;
    /// <summary>
    /// Index into mapThemeOrder of the theme in use. It advances only after a tunnel sequence ends.
    /// </summary>
    int selectMapTheme;

    /// <summary>
    /// The list GetNextMap draws from: either the selected theme's mapRes or tunnelMapRes.
    /// </summary>
    ArrayList mapList;

    public GameObject[] tunnelMap;
    ArrayList tunnelMapRes;

    [HideInInspector]
    public bool isTunnel;

    public GameObject groundParticlePrefab;
    /// <summary>
    /// Left and right ground particle systems, created in Start. SetScroll gives both the same
    /// values.
    /// </summary>
    ParticleSystem[] groundEffect = new ParticleSystem[2];

    [System.Serializable]
    public class MapThemeData
    {
        public string themeName;
        public int loopCount;

        /// <summary>
        /// Filled by SetMapResources with inactive instances, in the numeric order of their
        /// resource names.
        /// </summary>
        public ArrayList mapRes = new ArrayList();
    };

    public GameObject GetCurrentMap()
    {
        return currentMap;
    }

    void Start()
    {
        for (int i = 0; i < groundEffect.Length; i++)
        {
            GameObject obj = Instantiate(groundParticlePrefab) as GameObject;

            groundEffect[i] = obj.GetComponent<ParticleSystem>();
            groundEffect[i].Play();

            CommonHelper.SetParent(obj, this.gameObject);
        }

        // The two emitters sit mirrored at x = -5.5 and 5.5.
        groundEffect[0].transform.localPosition = new Vector3(-5.5f, 2.5f, 19.0f);
        groundEffect[1].transform.localPosition = new Vector3(5.5f, 2.5f, 19.0f);
        
        // 미리 로딩한다.
        SetMapResources();

        // Must follow SetMapResources, which is what fills mapRes.
        mapList = mapThemeOrder[selectMapTheme].mapRes;

        // currentMap is still null here, so GetNextMap places this first segment at z = 0. The
        // next call finds it and places nextMap at 0 + 180 - 0.3 = 179.7.
        currentMap = GetNextMap();
        nextMap = GetNextMap();

        currentMap.transform.localPosition = new Vector3(0, -0.02f, 0);
    }

    void Update()
    {
        if (NguoiChoi.instance.isPause == true || NguoiChoi.instance.isTutorial == true)
        {
            return;
        }

        Transform trans = nextMap.transform;

        // Once nextMap has passed z = 0, currentMap is deactivated and nextMap takes its place.
        // The new next segment is then positioned relative to it.
        if (trans.localPosition.z < 0)
        {
            NGUITools.SetActive(currentMap, false);

            currentMap = nextMap;
            nextMap = GetNextMap();
        }
    }

    GameObject GetNextMap()
    {
        // With a four-segment theme, successive calls pick indices 0, 1, 2, 3, 0 and so on. The
        // same object is reused, so its old position is overwritten below.
        GameObject obj = mapList[mapLoopIndex % mapList.Count] as GameObject;
        NGUITools.SetActive(obj, true);

        Transform trans = obj.transform;

        Vector3 pos = trans.localPosition;

        pos.x = 0;
        pos.y = -0.02f;

        if (currentMap)
        {
            // Example: with the current segment at z = -2, the new one goes to -2 + 180 - 0.3 =
            // 177.7.
            pos.z = currentMap.transform.localPosition.z + m_fBlockSize - 0.3f;
        }
        else
        {
            pos.z = 0;
        }
        
        trans.localPosition = pos;

        // Resets any rotation so a reused segment lies straight.
        trans.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        mapLoopIndex++;

        // Only the tunnel list ends. When its last piece has been handed out (index equals count),
        // the following call draws from the first segment of the next theme, wrapping past the
        // last theme to the first.
        if (isTunnel == true && mapList.Count == mapLoopIndex)
        {
            mapLoopIndex = 0;
            isTunnel = false;

            selectMapTheme = (selectMapTheme + 1) % mapThemeOrder.Length;
            mapList = mapThemeOrder[selectMapTheme].mapRes;
        }

        return obj;
    }

    public void NextMapTheme()
    {
        // Takes effect at the next GetNextMap call; segments already placed are kept.
        isTunnel = true;
        mapList = tunnelMapRes;
        mapLoopIndex = 0;
    }

    public void SetScroll(float _scroll, float _speed)
    {
        currentMap.transform.Translate(new Vector3(0.0f, 0.0f, -_scroll));
        nextMap.transform.Translate(new Vector3(0.0f, 0.0f, -_scroll));

        // Emission grows with speed above XeCoSo.defaultSpeed; for example, 20 above it gives a
        // rate of 10. Particles start moving backwards at half the speed.
        groundEffect[0].emissionRate = (_speed - XeCoSo.defaultSpeed) * 0.5f;
        groundEffect[0].startSpeed = -_speed * 0.5f;

        groundEffect[1].emissionRate = groundEffect[0].emissionRate;
        groundEffect[1].startSpeed = groundEffect[0].startSpeed;
    }

    void SetMapResources()
    {
        for (int themeIndex = 0; themeIndex < mapThemeOrder.Length; themeIndex++)
        {
            // Resource names are numbered from 01 in two digits ("Background/<themeName>01",
            // "...02", and so on). Loading stops at the first missing number, so the numbering
            // must have no gaps.
            int loop = 1;
            
            while (true)
            {

                GameObject res = Resources.Load(string.Format("Background/{0}{1:D2}", mapThemeOrder[themeIndex].themeName, loop)) as GameObject;

                if (res == null) 
                {
                    break;
                }

                GameObject segment = Instantiate(res) as GameObject;
                CommonHelper.SetParent(segment, mapAttachedObject);

                segment.isStatic = true;

                // Segments whose name contains "sand" are tagged Sand; all others are tagged
                // Asphalt.
                if(segment.name.IndexOf("sand") >= 0)
                {
                    segment.tag = "Sand";
                }
                else
                {
                    segment.tag = "Asphalt";
                }
                
                mapThemeOrder[themeIndex].mapRes.Add(segment);
                // Stays inactive until GetNextMap hands it out.
                NGUITools.SetActive(segment, false);

                loop++;
            }
        }

        tunnelMapRes = new ArrayList();

        for (int loop = 0; loop < tunnelMap.Length; loop++)
        {
            GameObject obj = Instantiate(tunnelMap[loop]) as GameObject;
            CommonHelper.SetParent(obj, mapAttachedObject);

            obj.isStatic = true;

            tunnelMapRes.Add(obj);
            NGUITools.SetActive(obj, false);

            // Drops the prefab reference so UnloadUnusedAssets below can release it. The instances
            // remain in tunnelMapRes.
            tunnelMap[loop] = null;
        }

        Resources.UnloadUnusedAssets();
    }
}
