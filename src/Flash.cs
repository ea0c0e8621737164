/*
 * When StartFlashing is called, swaps the renderer's material to flashMaterial and back numFlashes
 * times, each state held flashTime seconds. Start must first record the original material, and the
 * isFlashing flag ignores new requests until the routine ends.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour {
	
	public Material flashMaterial;
	
	private float flashTime = 0.032f;
	private int numFlashes = 2;
	
	private Material initialMaterial;
	
	bool isFlashing = false;
	
	// Use this for initialization
	void Start () {
		initialMaterial = renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void StartFlashing() {
		// prevents multiple flashes
		if(isFlashing) {
			return;
		}
		isFlashing = true;
		StartCoroutine(FlashRoutine());
	}
	
	IEnumerator FlashRoutine() {
		for(int i = 0; i < numFlashes; ++i) {
			renderer.material = flashMaterial;
			
			yield return new WaitForSeconds(flashTime);
	
			renderer.material = initialMaterial;
			
			yield return new WaitForSeconds(flashTime);
		}
		isFlashing = false;
	}
	
}
