/*
 * On Start, stores each direct child's GameObject in a list and counts them into xmx.
 */
using System.Collections.Generic;
using UnityEngine;
public class ShadowCastDesable : MonoBehaviour {
	public int xmx;
	List<GameObject> children = new List<GameObject>();
	void Start () {
		// Only direct children are visited, not deeper descendants.
		foreach (Transform child in transform) {
			children.Add (child.gameObject);
			xmx++;
		}
	}
	
	void Update () {
		
	}
}
