/*
 * On start, gives this renderer's material a texture picked at random from textures.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {
	public Texture[] textures ;
	// Use this for initialization
	void Start () {
		Texture t = textures[Random.Range(0,textures.Length)];
		GetComponent<Renderer>().material.mainTexture = t;
	}
}
