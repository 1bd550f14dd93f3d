/*
 * Ends the application through DoQuit. Unity ignores the request inside the editor.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void DoQuit()
    {
        Application.Quit();
    }
}
