/*
 * Holds an empty Awake and a static, empty CleanAndLoad(level).
 */
using UnityEngine;

public class StaticCleanerAndLoader : MonoBehaviour {
	void Awake() {
		
	}
	public static void CleanAndLoad(int level) {
	}
}
