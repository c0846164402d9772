/*
 * Runs the pre-race countdown. Start launches a screen fade. Once the fade reports it has ended,
 * Update starts the Play coroutine, which shows four count sprites in turn and calls
 * NguoiChoi.instance.GameStart at the fourth. Sprites that have been shown fade out while Update
 * runs. Clear finally hides them all and disables the component.
 */
using UnityEngine;
using System.Collections;

public class DemNguoc : MonoBehaviour
{
    UISprite[] spriteList;
    Transform mTrans;

    int mIndex = 0;

    /// <summary>
    /// The order in which sorted sprites are shown: indices 2, 1, 0, then 3.
    /// </summary>
    int[] mSpriteIndecies = new int[] { 2, 1, 0, 3 };

    public ThanhXangHUD gauge;
    public UIButton useItemButton;

    HieuUngMoDan fade;

    public UIButton pauseButton;

    void Awake()
    {
        mTrans = transform;

        spriteList = GetComponentsInChildren<UISprite>();
        // Sorted with SapxepHinh so that the indices in mSpriteIndecies refer to the comparer's
        // order, not the order the children were found in.
        System.Array.Sort(spriteList, new SapxepHinh());

        foreach (UISprite sprite in spriteList)
        {
            // Every count sprite starts invisible until NextCount reveals it.
            sprite.alpha = 0.0f;
        }
    }

    // Use this for initialization
    void Start()
    {
        fade = HieuUngMoDan.Shot(mTrans.parent.gameObject, Color.black, 1.0f, 0.0f, 1.0f, false);
        NguoiChoi.instance.Init(); // 바뀐 옵션을 반영하기 위해서..
        // Applies the stored sound setting as the global listener volume before the race starts.
        AudioListener.volume = CBQuanLy.instance.isSound; // 역으로 겜시작할때 볼륨 설정
    }

    // Update is called once per frame
    void Update()
    {
        if (NguoiChoi.instance.isPause == true)
        {
            return;
        }

        // fade is set to null right after this, so Play starts only once.
        if (fade != null && fade.isEnded == true)
        {
            StartCoroutine(Play());

            Destroy(fade.gameObject);
            fade = null;
        }

        // Subtracts 2 from alpha per second of unpaused time. The last sorted sprite is skipped,
        // so it stays visible until Clear.
        for (int i = 0; i < spriteList.Length - 1; i++)
        {
            UISprite sprite = spriteList[i];

            if (sprite.alpha > 0.0f)
            {
                float alpha = Mathf.Max(sprite.alpha - Time.deltaTime * 2.0f, 0.0f);

                sprite.alpha = alpha;
            }
        }
    }

    IEnumerator Play()
    {
        NextCount(null);
        yield return new WaitForSeconds(0.7f);

        NextCount(null);
        yield return new WaitForSeconds(0.7f);

        NextCount(null);
        yield return new WaitForSeconds(0.7f);

        NextCount(null);
        yield return new WaitForSeconds(1.0f);

        Clear();
    }

    void Clear()
    {
        this.enabled = false;

        foreach (UISprite sprite in spriteList)
        {
            sprite.alpha = 0f;
        }
    }

    void NextCount(UITweener tweener)
    {
        if (mIndex >= spriteList.Length) return;

        // GameStart fires just before the fourth sprite, mSpriteIndecies[3], is shown.
        if (mIndex == 3)
        {
            NguoiChoi.instance.GameStart();
        }

        UISprite sprite = spriteList[mSpriteIndecies[mIndex++]];

        sprite.alpha = 2f;

        // The parent of each count sprite must carry an AudioSource.
        sprite.cachedTransform.parent.GetComponent<AudioSource>().Play();
    }

    void PlaySound(UITweener tweener)
    {
        if (mIndex >= spriteList.Length) return;

        UISprite sprite = spriteList[mSpriteIndecies[mIndex]];

        sprite.cachedTransform.parent.GetComponent<AudioSource>().Play();
    }
}
