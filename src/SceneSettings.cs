/*
 * Holds per-scene tuning values set in the Inspector: an optional attachment target with offsets,
 * camera play time, and flash, heartbeat, distortion, scale, field-of-view, saturation, hue-shift,
 * depth-of-field and bloom settings. Its own Start and Update are empty, so the values take effect
 * only where other components read them.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Demos;

public class SceneSettings : MonoBehaviour
{
    public bool attachToGameObject;
    public GameObject attachObject;
    public float attachX;
    public float attachY;
    public float attachZ;
    public float attachRotX;
	public float attachRotY;
	public float attachRotZ;
	public float cameraPlayTime = 10;

	public float flashTime;
	public float exposureAtFlashStart = 4;
	public float exposureAtFlashTarget;
	
	public float fovOnHeartBeatTime;
	public float fovOnHeartBeatMax = 1.0f;

	public float flashOnHeartBeatTime;
	public float flashOnHeartBeatExposure;

	public float scaleOnHeartBeatTime;
    public float scaleOnHeartBeatMax = 1.0f;
    public float distortionOnHeartBeatTime;
	public float distortionOnHeartBeatMax = 1.0f;

	public int hueShiftJumpOnHeartBeat;

	
	public float maxDistortion = 1.0f;  
	public float distortionTime;

	
	public float scaleMax = 1.25f;
    public float scaleTime;
	
	public float fovMax = 1.0f;
	public float fovTime;
	
	/// <summary>
	/// Both saturation bounds default to 1, so the range is empty until one is changed in the
	/// Inspector.
	/// </summary>
	public float saturateMin = 1.0f;  
	public float saturateMax = 1.0f;
    public float saturateTime;
	
	public float hueShiftTime;
	public bool hueShiftLoop;
	public int hueShiftStart;
	/// <summary>
	/// By default the hue shift runs from 0 to 180.
	/// </summary>
	public int hueShiftEnd = 180;
	
	public bool dofEnable;
	public float dofTime;
	public int bloomDiffusion = 4;
	
	/// <summary>
	/// Each start default equals its end default, so depth of field stays constant unless these are
	/// edited.
	/// </summary>
	public int dofFocusDistanceStart = 10;
	public float dofApertureStart = 5.0f;
	public int dofFocalLengthStart = 50;
	public int dofFocusDistanceEnd = 10;
	public float dofApertureEnd = 5.0f;
	public int dofFocalLengthEnd = 50;

	public bool forceResetFlashTime;
	public bool currentActiveScene;

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
	}
}
