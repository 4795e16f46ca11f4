/*
 * Gives its renderer a copy of the shared material set to the configured render queue, and
 * destroys that copy along with the component.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

	public int renderQueue = 3000;
	Material mMat;
	
	// Use this for initialization
	void Start () {
		Renderer rendererObj = GetComponent<Renderer> ();
		
		if (rendererObj == null) {
			ParticleSystem particleSystemObj = GetComponent<ParticleSystem>();
			if(particleSystemObj != null) {
				rendererObj = particleSystemObj.GetComponent<Renderer>();
			}
		}
		
		if (rendererObj != null && rendererObj.sharedMaterial != null) {
			// The copy keeps the new queue off the shared material asset, so other renderers that
			// use it are unaffected.
			mMat = new Material(rendererObj.sharedMaterial);
			mMat.renderQueue = renderQueue;
			
			rendererObj.material = mMat;
		}
	}
	
	void OnDestroy() {
		if (mMat != null) {
			DestroyObject(mMat);
		}
	}
}
