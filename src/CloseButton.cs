/*
 * Button handlers: Close destroys the parent object, CloseTutorial destroys the tutorial and its
 * backdrop, and CloseUpgrade has the object named "Script" run ClosUpgrade1 by message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseButton : MonoBehaviour
{
    public GameObject parent;
    public GameObject tutorial;
    public GameObject fondo;
    public void Close()
    {
        Destroy(parent);
    }
    public void CloseTutorial()
    {
        Destroy(tutorial);
        Destroy(fondo);
    }
    public void CloseUpgrade()
    {
        GameObject.Find("Script").SendMessage("ClosUpgrade1");
    }
}
