/*
 * Cycles the renderer's main texture through picAr, holding each frame for its fTimeEndAr entry in
 * seconds and wrapping back to the first frame.
 */
using UnityEngine;

public class Texture2DAnimation : MonoBehaviour
{

	private Renderer rendererThis;

	public Texture2D[] picAr;

	private int iInx;

	public float[] fTimeEndAr;

	private float fTime;


	private void Awake()
	{
		this.rendererThis = base.gameObject.GetComponent<Renderer>();
	}


	private void Start()
	{
		this.initialize();
	}


	public void initialize()
	{
		this.iInx = 0;
		this.fTime = 0f;
		this.changePic();
	}


	private void FixedUpdate()
	{
		// A duration of zero or less holds that frame indefinitely; fTimeEndAr needs an entry for
		// every frame.
		if (this.fTimeEndAr[this.iInx] > 0f)
		{
			this.fTime += Time.deltaTime;
			if (this.fTime >= this.fTimeEndAr[this.iInx])
			{
				this.iInx++;
				if (this.iInx >= this.picAr.Length)
				{
					this.iInx = 0;
				}
				this.fTime = 0f;
				this.changePic();
			}
		}
	}


	private void changePic()
	{
		this.rendererThis.material.mainTexture = this.picAr[this.iInx];
	}

}
