/*
 * Adds a glow around objects. camera_2 draws them with the flat-colour one_color shader, and the
 * RT1 image is shrunk, blurred and merged onto this camera's frame. Without both materials, the
 * frame is copied unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class outrim_m_camera : MonoBehaviour {


	public RenderTexture RT1;
	public Camera camera_2;
	public Shader one_color;

	public Shader gaussianBlurShader;
	Material material_blur;

	public Shader des_add_2textrue;
	Material material_add;
		

	[Range(0, 4)]
	public int iterations = 3;

	[Range(0.2f, 3.0f)]
	public float blurSpread = 0.6f;

	[Range(1, 8)] //降採樣
	public int downSample = 2;
		 
	[Range(1, 4)]
	public float light_scal = 3.0f;
	public Color GlobalColor;
		

	void OnValidate()
	{
		Shader.SetGlobalColor("_GlobalColor", GlobalColor);
		// Objects are drawn by the subshader of one_color whose RenderType tag matches theirs, and
		// objects with no match are skipped.
		camera_2.SetReplacementShader(one_color, "RenderType");
	}

	// Use this for initialization
	void Awake ()
	{
		if (material_blur == null)
		{
			material_blur = new Material(gaussianBlurShader);
		}
		if (material_add == null)
		{
			material_add = new Material(des_add_2textrue);
		}
	}
		

	void OnRenderImage(RenderTexture src, RenderTexture dest)
   {
			
		if (material_blur != null && material_add != null) {

			// For example, a 1920x1080 frame with downSample 2 is blurred at 960x540.
			int rtW = src.width / downSample;
			int rtH = src.height / downSample;

			RenderTexture buffer0 = RenderTexture.GetTemporary(rtW, rtH, 0);
			buffer0.filterMode = FilterMode.Bilinear;

			Graphics.Blit(RT1, buffer0);

			for (int i = 0; i < iterations; i++) {
				// Each round widens the blur: with blurSpread 0.6 the sizes are 1.0, 1.6 and 2.2,
				// and passes 0 and 1 run back to back.
				material_blur.SetFloat("_BlurSize", 1.0f + i * blurSpread);

				RenderTexture buffer1 = RenderTexture.GetTemporary(rtW, rtH, 0);

				Graphics.Blit(buffer0, buffer1, material_blur, 0);


				RenderTexture.ReleaseTemporary(buffer0);
				buffer0 = buffer1;
				buffer1 = RenderTexture.GetTemporary(rtW, rtH, 0);

				Graphics.Blit(buffer0, buffer1, material_blur, 1);

				RenderTexture.ReleaseTemporary(buffer0);
				buffer0 = buffer1;
			}

			material_add.SetTexture ("_2nd_textrue", buffer0);
			RenderTexture blurred = buffer0;
			buffer0 = RenderTexture.GetTemporary(src.width, src.height, 0);
			// Pass 0 merges the full-size RT1 with the blurred copy, and the blurred texture is
			// then freed.
			Graphics.Blit (RT1, buffer0, material_add,0);
			RenderTexture.ReleaseTemporary(blurred);

			material_add.SetFloat ("light_scal", light_scal);
			material_add.SetTexture ("_2nd_textrue", buffer0);
			// Pass 1 lays the merged glow, scaled by light_scal, over the camera image.
			Graphics.Blit (src, dest, material_add,1);

			RenderTexture.ReleaseTemporary(buffer0);


		} else 
			Graphics.Blit (src, dest);

	}
	
}
