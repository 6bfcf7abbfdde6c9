/*
 * Each OnClick switches between fullscreen and windowed mode.
 */
using UnityEngine;

public class ScreenScript : MonoBehaviour
{
    public void OnClick()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
