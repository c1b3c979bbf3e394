/*
 * Creates one T in the static constructor and exposes it through Instance.
 */
using UnityEngine;

public class Singleton<T> where T : new() {

	private static T instance;
	protected Singleton() {}
	
	public static T Instance { get { return instance; } }
	
	static Singleton() {
		instance = instance != null ? instance : new T();
	}
	
}
