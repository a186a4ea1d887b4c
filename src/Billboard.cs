/*
 * Each frame, puts the IndieEffects render texture on the board renderer's material.
 */
using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour {
    public Renderer board;
    
	public void Start () {
		
	}
	
	public void Update () {
        board.material.mainTexture = IndieEffects.renderTexture;
	}
}
