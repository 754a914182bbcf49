/*
 * An empty MonoBehaviour that declares only a public parameterless constructor.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public LevelLoader() { }
}
