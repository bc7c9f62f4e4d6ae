/*
 * Sets up map fog and water shading. It disables built-in fog and sets global shader values
 * instead. A fog camera renders into a shared 128×128 render texture, which shaders read as
 * _FogTexture. SetupFogTexture must run before Setup, because Setup uses the static material. The
 * fog base height is re-applied once per second.
 */
using UnityEngine;

[System.Serializable]
public class MapLightFogSetup : MonoBehaviour
{
	public Color	colorWater = new Color();
	/// <summary>
	/// The static textures and material are shared by all instances and created only if absent, so
	/// later instances reuse them.
	/// </summary>
	public static RenderTexture	fogTex;
	public static RenderTexture	fogTextureR;
	public Color	distantFog = new Color(0.8f,0.8f,0.8f);
	public static Material	mat;
	public float	fogStart = 40.0f;
	public float	fogEnd = 90.0f;
	public Color	fogColor = Color.white;
	public float	fogBase = -10.0f;
	public float	fogHeight = 1.0f;
	public Texture	fogTexture;
	public float	fogUVMul = 1.0f;
	public bool		updateNow = false;
	
	/// <summary>
	/// The next game time at which _FogBase is refreshed, which throttles the refresh to once per
	/// second.
	/// </summary>
	float		time = 0.0f;
	Camera		cam;
	
	// Use this for initialization
	public virtual void Start ()
	{
		SetupFogTexture();
		Setup();
	}

	public virtual void Setup()
	{
		// Make the background color the same as the distant fog color
		if( CameraMove.t )
			CameraMove.t.GetComponent<Camera>().backgroundColor = distantFog;
	
		// Setup fog values
		updateNow = false;
		// Built-in fog is turned off; its color and distances are still stored, and the look comes
		// from the global shader values below.
		RenderSettings.fog = false;
		RenderSettings.fogColor = distantFog;
		RenderSettings.fogStartDistance = fogStart;
		RenderSettings.fogEndDistance = fogEnd;
		Shader.SetGlobalColor( "_ColorWater", colorWater );

		if( !fogTexture )
			fogTexture = Resources.Load("fogTexture") as Texture;
		// Requires mat, which SetupFogTexture loads; Start calls that first.
		mat.SetTexture("_MainTex", fogTexture);
		Shader.SetGlobalTexture("_FogTexture", fogTextureR);
		Shader.SetGlobalFloat("_FogUV", 0.008f * fogUVMul);
		Shader.SetGlobalColor("_ColorFog", fogColor);
		Shader.SetGlobalFloat("_FogMul", 1.3f);
		Shader.SetGlobalFloat("_FogHeight", fogHeight);		
	}

	public virtual void SetupFogTexture()
	{
		if( !fogTextureR )
			fogTextureR = new RenderTexture(128, 128, 0, RenderTextureFormat.ARGB32);
		fogTextureR.wrapMode = TextureWrapMode.Repeat;
		
		if( !mat )
			mat = Resources.Load("FogMaterial") as Material;
		
		if( !cam )
		{
			// The fog camera is spawned at a fixed point and writes into fogTextureR with a square
			// aspect matching the texture.
			GameObject go = (GameObject)Object.Instantiate(Resources.Load("FogCamera"), new Vector3(-100,20,-100), Quaternion.identity);
			cam = go.GetComponent<Camera>();
			cam.targetTexture = fogTextureR;
			cam.aspect = 1;
		}
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// Setting updateNow (for example in the inspector) reapplies all values once, and Setup
		// clears the flag.
		if( updateNow )
			Setup();
			
		if( time < Time.time )
		{
			time = Time.time + 1.0f;
			// With high rendering off, _FogBase is forced to -10 whatever fogBase holds.
			if( MUI_data.Get(eCheck.RenderingHigh) )
				Shader.SetGlobalFloat("_FogBase", fogBase);
			else
				Shader.SetGlobalFloat("_FogBase", -10.0f);
		}
	}
}
