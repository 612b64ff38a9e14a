/*
 * An empty MonoBehaviour: it gives the GameObject it is added to no fields or behaviour.
 */
using UnityEngine;

public class DoubleEngineController : MonoBehaviour
{
}
