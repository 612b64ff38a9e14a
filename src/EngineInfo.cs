/*
 * Holds one engine's display name; the host's chooser scene sets it on each engine object.
 */
using UnityEngine;

public class EngineInfo : MonoBehaviour
{
	public string EngineName;
}
