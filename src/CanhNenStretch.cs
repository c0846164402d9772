/*
 * Scales the widget to 1280 units wide and to the root UIRoot's manual height, reading both once
 * in Start.
 */
using UnityEngine;

public class CanhNenStretch : MonoBehaviour
{
    UIWidget widget;
    UIRoot root;

    void Awake()
    {
        widget = this.GetComponent<UIWidget>();
        root = this.transform.root.GetComponent<UIRoot>();
    }

    void Start()
    {
        widget.cachedTransform.localScale = new Vector3(1280f, root.manualHeight, 1f);
    }
}
