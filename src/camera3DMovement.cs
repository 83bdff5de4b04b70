/*
 * Turns the currently selected spinner in spinCheck, not this object, while the mouse drags over
 * this object, scaling the mouse axis deltas by multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class camera3DMovement : MonoBehaviour
{
    public float multiplier = 10f;

    private void Start()
    {
    }

    private void Update()
    {
    }

    // Rotates the object by the mouse drag
    private void OnMouseDrag()
    {
        Debug.Log("onmouseDrag");
        // Vertical mouse movement tilts the spinner about its local X axis and horizontal movement
        // turns it about local Y, with the sign flipped so it follows the drag.
        spinCheck.Instance.fidgets[spinCheck.Instance.selectedSpinner].transform.Rotate(Input.GetAxis("Mouse Y") * multiplier, -Input.GetAxis("Mouse X") * multiplier, 0, Space.Self);
    }
}
