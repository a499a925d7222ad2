/*
 * Holds a score of 5000 by default and has no behaviour of its own.
 */
using UnityEngine;

public class TCS_MagicBox : MonoBehaviour
{
    public float score = 5000.0f;
}
