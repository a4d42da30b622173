using UnityEngine;

namespace MagicalFX
{
public class FX_RandomScale : MonoBehaviour {
    public float ScaleMin;
    public float ScaleMax=1;

	// Use this for initialization
	void Start () {
        // Multiplies the existing scale once, so a ScaleMin of 0 can shrink the object to nothing.
        transform.localScale *= Random.Range(ScaleMin, ScaleMax);
     }

    // Update is called once per frame
    void Update () {
		
	}
}
}
