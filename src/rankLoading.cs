/*
 * Spins this object clockwise about Z at 100 degrees per second.
 */
using UnityEngine;

public class rankLoading : MonoBehaviour
{
    private void Update()
    {
        base.transform.Rotate(new Vector3(0f, 0f, -100f) * Time.deltaTime);
    }
}
