/*
 * Start window with no behaviour of its own.
 */
using UnityEngine;

public class Window_Start : MonoBehaviour
{
}
