/*
 * Forwards pause and continue presses to the player object as OnPauseClick and OnResumeClick
 * messages; the sender is ignored.
 */
using UnityEngine;

public class TamDungScreen : MonoBehaviour
{
    void OnPressedPauseButton(GameObject sender)
    {
        NguoiChoi.instance.gameObject.SendMessage("OnPauseClick");
    }

    void OnPressedContinuePlayButton(GameObject sender)
    {
        NguoiChoi.instance.gameObject.SendMessage("OnResumeClick");
    }
}
