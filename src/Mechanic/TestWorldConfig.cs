/*
 * Exposes one inspector-assigned carPivot transform.
 */
using UnityEngine;

namespace Mechanic
{
    public class TestWorldConfig : MonoBehaviour
    {
        public Transform carPivot;
    }
}
