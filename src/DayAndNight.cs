/*
 * Dims and brightens the scene over time. Exposure swings between 0.7 and 1.3 with a period of
 * about 63 seconds and scales ambient intensity, fog colour and camera background from the values
 * captured in Start.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour {

	float DayLength = 120f;
	float DayFrequency;
	Color startFogColor;
	Color startCamBackgroundColor;
	Material waterMaterial;
	Color startWaterMaterialColor;
	float defaultExposure = 1.0f;
	float exposure;

	void Start () {
		DayFrequency = Mathf.PI / DayLength;
		startFogColor = RenderSettings.fogColor;
		startCamBackgroundColor = Camera.main.backgroundColor;
	}
	
	void Update () {
		exposure = defaultExposure + Mathf.Cos( Time.time * 0.1f ) * 0.3f;
		RenderSettings.ambientIntensity = exposure;
		RenderSettings.fogColor = startFogColor * exposure;
		Camera.main.backgroundColor = startCamBackgroundColor * exposure;
    }
}
