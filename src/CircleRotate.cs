/*
 * Holds an inspector-set array of circle transforms and has no behaviour.
 */
using UnityEngine;

public class CircleRotate : MonoBehaviour
{
    [Header("Circles")]
    [SerializeField] private Transform[] _circles;
}
