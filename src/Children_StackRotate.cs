/*
 * Reports whether this piece is within 1.2 times the given distance of its father, for example
 * under 2.4 when distance is 2.
 */
using UnityEngine;

public class Children_StackRotate : MonoBehaviour
{
    public Transform father;

    public bool CheckIfCorrect(float distance)
    {
        return Vector3.Distance(this.transform.position,father.position) < distance * 1.2;
    }
}
