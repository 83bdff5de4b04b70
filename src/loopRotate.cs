/*
 * Spins this object clockwise about Z at speed degrees per second.
 */
using UnityEngine;

public class loopRotate : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        base.gameObject.transform.Rotate(this.speed * new Vector3(0f, 0f, -1f) * Time.deltaTime);
    }
}
