/*
 * Holds what a person wishes for: a wish kind, an ice type and a time. The default constructor
 * makes a normal wish for a random ice type, with a time between 1 and 3.
 */
using UnityEngine;

public class Wish {
	
	public enum Type {Normal, Party, Wave}
	
	public Wish.Type wishType;

	public Ice.Type iceType;
	public float time;
	public object data;

	public Wish() {
		wishType = Type.Normal;
		// which ice type does the person WISH
		iceType = Ice.randomType();

		time = Random.Range(1f, 3f);
	}

	public Wish(Type givenWishType, Ice.Type givenType, float givenTime) {
		wishType = givenWishType;
		iceType = givenType;
		time = givenTime;
	}
}
