/*
 * Lets the player drag two curtains between open and closed and fades a sunbeam effect to match.
 * Each drag changes one curtain's x scale within 0.2 to 1, then recomputes the beam alpha from
 * both scales.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class Curtains : MonoBehaviour {


	public Transform LeftCurtainView;
	public Transform RightCurtainView;

	public ParticleSystem Sunbeam;

	const float minLightIntensity = 0.5f;
	const float maxLightIntensity = 0.9f;

	AudioSource soundSource;

	Vector3 openCurtainScale = new Vector3( 0.2f, 1f, 1f );

	public void OnLeftCurtainTouchDown( float touchDelta ){
		Vector3 newScale = LeftCurtainView.transform.localScale;
		// A positive delta closes the left curtain; the right one uses the opposite sign.
		newScale.x += touchDelta * 0.5f;
		newScale.x = Mathf.Clamp( newScale.x, openCurtainScale.x, 1f );
		LeftCurtainView.transform.localScale = newScale;

		SetSunbeamAlpha();
	}

	public void OnRightCurtainTouchDown( float touchDelta ){
		Vector3 newScale = RightCurtainView.transform.localScale;
		newScale.x += touchDelta * -0.5f;
		newScale.x = Mathf.Clamp( newScale.x, openCurtainScale.x, 1f );
		RightCurtainView.transform.localScale = newScale;

		SetSunbeamAlpha();
	}

	public void SetSunbeamAlpha(){
		float pixelToIntensityFactor = 0.25f;
		// Each closed amount subtracts from 0.9: both open gives 0.9 and alpha 0.098, both fully
		// closed gives 0.5 and alpha 0.
		float lightIntensity = maxLightIntensity - ((LeftCurtainView.transform.localScale.x-openCurtainScale.x)*pixelToIntensityFactor) - ((RightCurtainView.transform.localScale.x-openCurtainScale.x)*pixelToIntensityFactor);

		if( Sunbeam != null ){
			Color sunbeamColor = Sunbeam.startColor;
			sunbeamColor.a = (lightIntensity - minLightIntensity) * 0.098f / (maxLightIntensity-minLightIntensity);
			Sunbeam.startColor = sunbeamColor;
		}
	}

	void Start(){
		LeftCurtainView.transform.localScale = openCurtainScale;
		RightCurtainView.transform.localScale = openCurtainScale;

		SetSunbeamAlpha();
	}

}
