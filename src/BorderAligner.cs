/*
 * Stores a border side, -1 for left or 1 for right; Start does nothing.
 */
using UnityEngine;

public class BorderAligner : MonoBehaviour
{
    [Tooltip("Side of the border - -1: Left, 1: Right"), SerializeField] private int side;
    void Start()
    {
    }
}
