/*
 * Toggles the music preference when the speaker is tapped and mirrors that preference visually:
 * particles and a looping squash-and-stretch while music is on, a settle back to normal scale when
 * off. OnEnable syncs to the current preference and Start subscribes to later changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using ZenraNia;

public class Speaker : MonoBehaviour, IPointerClickHandler {

	public Transform speakerView;

	public ParticleSystem particles;

	public void OnPointerClick(PointerEventData eventData){
		GameManager.instance.soundKit.PlayClip( SceneSound.instance.OnTapSound );

		GameManager.instance.soundKit.ToggleMusicPreference();

		EffectsController.instance.ShowTapParticles( Camera.main.WorldToScreenPoint( speakerView.position ) );
	}

	void Dance(){

		speakerView.DOKill();
		speakerView.DOScale( new Vector3( .95f, 1.05f, .95f ), .5f ).SetEase( Ease.InOutQuad );
		// The second scale starts 0.3 seconds in and its completion calls Dance again, repeating
		// until a DOKill.
		speakerView.DOScale( new Vector3( 1.05f, .95f, 1.05f ), .5f ).SetEase( Ease.InOutQuad ).
		SetDelay( 0.3f ).OnComplete( Dance );
	}
	void OnMusicPreferenceChanged( bool isMusicActive ){
		if( isMusicActive ){
			particles.Play();
			Dance();

		} else {

			particles.Stop();
			speakerView.DOKill();
			speakerView.DOScale( Vector3.one, .5f ).SetEase( Ease.OutElastic );
		}
	}

	void OnEnable(){
		OnMusicPreferenceChanged( GameManager.instance.soundKit.GetMusicPreference() );
	}

	void Start(){
		GameManager.instance.soundKit.onMusicPreferenceChanged += OnMusicPreferenceChanged;
	}

}
