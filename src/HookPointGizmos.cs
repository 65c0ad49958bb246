/*
 * Marker component with an empty gizmo callback, so it draws nothing.
 */
using UnityEngine;

public class HookPointGizmos : MonoBehaviour
{
	private void OnDrawGizmos()
	{
	}
}
