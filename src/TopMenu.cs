/*
 * Holds a menu name, set from the game object's name at Awake and changeable by callers.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TopMenu : MonoBehaviour {

	String menuName;

	void Awake() {
		menuName = name;
	}

	public String MenuName {
		get {
			return menuName;
		}
		set {
			menuName = value;
		}
	}
}
