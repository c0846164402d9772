/*
 * Holds a group of child widgets that become fully transparent in Start, after which the component
 * stops receiving updates.
 */
using UnityEngine;

public class DiemLuuSo : MonoBehaviour
{
    public BangSoXepsan numeric;
    UIWidget[] widgets;

    void Awake()
    {
        // Collected in Awake so that Start can hide them all.
        widgets = GetComponentsInChildren<UIWidget>();
    }

    // Use this for initialization
    void Start()
    {
        SetAlpha(0.0f);
        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetAlpha(float a)
    {
        foreach (UIWidget widget in widgets)
        {
            widget.alpha = a;
        }
    }

    public void Play(int n)
    {
    }
}
