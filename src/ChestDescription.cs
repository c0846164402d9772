using UnityEngine;

public class ChestDescription : MonoBehaviour
{
    public UILabel description;
    public GameObject bangMuaRuong;
    public UISprite chest;
    public UISprite chestCap;
    public UISprite lapLanh;

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Closing the description hides this panel and brings back the chest purchase panel it was
    /// opened from.
    /// </summary>
    void OnCloseButton()
    {
        gameObject.SetActiveRecursively(false);
        bangMuaRuong.SetActiveRecursively(true);
    }
}
