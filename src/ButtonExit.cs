/*
 * Quits the running application whenever its public click handler is invoked.
 */
using UnityEngine;

public class ButtonExit : MonoBehaviour
{
    public void OnClick()
    {
        Application.Quit();
    }
}
