/*
 * Static helpers for reparenting and resetting transforms, finding the camera above a transform,
 * and turning a server timestamp string into a shifted DateTime.
 */
using UnityEngine;

public class CommonHelper
{
    public static void SetParent(GameObject _obj, GameObject _parent)
    {
        if (_obj == null || _parent == null)
        {
            return;
        }

        Transform thisTrans = _obj.transform;

        Vector3 prevPos = thisTrans.localPosition;
        Quaternion prevRot = thisTrans.localRotation;
        Vector3 prevScale = thisTrans.localScale;

        // Assigning parent keeps the world pose by changing the local values. Restoring them
        // afterwards keeps the old local numbers under the new parent instead.
        thisTrans.parent = _parent.transform;

        thisTrans.localPosition = prevPos;
        thisTrans.localRotation = prevRot;
        thisTrans.localScale = prevScale;
    }

    public static void InitTransform(GameObject _obj)
    {
        if (_obj == null)
        {
            return;
        }

        Transform thisTrans = _obj.transform;

        thisTrans.localPosition = Vector3.zero;
        thisTrans.localRotation = Quaternion.identity;
        thisTrans.localScale = Vector3.one;
    }

    public static Camera GetCamera(Transform trans)
    {
        // Checks the parent first, then each further ancestor in turn. The transform itself is
        // never checked.
        Camera camera = trans.parent.GetComponent<Camera>();

        if (camera == null)
        {
            camera = GetCamera(trans.parent);
        }

        return camera;
    }

    public static System.DateTime ConvertUtcToDateTime(string date)
    {
        char[] sep = { 'U', 'T', 'C', '.' };
        // Splitting on any of 'U', 'T', 'C' or '.' keeps only the text before the first of them,
        // and that text must match the exact format below.
        string[] dates = date.Split(sep);

        System.DateTime time = System.DateTime.ParseExact(dates[0], "yyyy-MM-dd HH:mm:ss", null);
        return time.AddHours(9); // +9:00
    }
}
