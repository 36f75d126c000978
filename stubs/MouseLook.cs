// Stand-in for the standard assets' MouseLook: turns its object by the mouse's axes.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    void Update()
    {
        float x = Input.GetAxis("Mouse X"), y = Input.GetAxis("Mouse Y");
        if (x != 0 || y != 0)
            transform.localEulerAngles = transform.localEulerAngles + new Vector3(-y, x, 0);
    }
}
