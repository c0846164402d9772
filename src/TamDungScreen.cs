using UnityEngine;

public class TamDungScreen : MonoBehaviour
{
    void OnPressedPauseButton(GameObject sender)
    {
        NguoiChoi.instance.gameObject.SendMessage("PressedPauseButton");
    }

    void OnPressedContinuePlayButton(GameObject sender)
    {
        NguoiChoi.instance.gameObject.SendMessage("PressedContinuePlayButton");
    }
}
