// Stand-in for the GUI Animator FREE asset: MoveIn shows the element, MoveOut hides it.
using UnityEngine;

public class GUIAnimSystemFREE
{
    public enum eGUIMove { SelfAndChildren }
}

public class GUIAnimFREE : MonoBehaviour
{
    public void MoveIn(GUIAnimSystemFREE.eGUIMove howToMove)
    {
        gameObject.SetActive(true);
    }

    public void MoveOut(GUIAnimSystemFREE.eGUIMove howToMove)
    {
        gameObject.SetActive(false);
    }
}
