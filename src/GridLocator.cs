/*
 * Holds a grid size and a column count, both set in the Inspector.
 */
using UnityEngine;

public class GridLocator : MonoBehaviour
{
    [SerializeField] private Vector2 gridSize;
    [SerializeField] private int columnAmount;
}
