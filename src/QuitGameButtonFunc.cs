/*
 * Quits the application. In the Unity Editor this call has no effect.
 */
using UnityEngine;

public class QuitGameButtonFunc : MonoBehaviour
{
    public void QuitGameButton()
    {
        Application.Quit();
    }
}
