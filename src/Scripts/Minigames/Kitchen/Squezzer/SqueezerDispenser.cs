/*
 * Plays a one-second squeeze on each dispense start: the view squashes and springs back, and a
 * looping juice sound and particles begin. A delayed call then stops both.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SqueezerDispenser : MonoBehaviour, IDrinkDispenserEvent
{
	public Transform squeezerView;
	public ParticleSystem juiceParticles;
	public AudioClip juiceMachineClip;

	private AudioSource source;
	private Tween stopParticlesCall;

	void IDrinkDispenserEvent.OnDispenseEnded()
	{
	}

	void IDrinkDispenserEvent.OnDispenseStarted()
	{
		squeezerView.localScale = new Vector3(0.8f, 1.3f, 0.8f);
		squeezerView.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic);

		// Cancelling the earlier delayed stop and stopping current output restarts the one-second
		// window on repeated dispenses.
		if (stopParticlesCall != null) stopParticlesCall.Kill();
		StopParticles();
		source = GameManager.instance.soundKit.PlayClip(juiceMachineClip);
		source.loop = true;

		juiceParticles.Play();

		stopParticlesCall = DOVirtual.DelayedCall(1.0f, delegate {
			StopParticles();
		});
	}

	private void StopParticles()
	{
		if (source != null) {
			source.Stop();
			source.loop = false;
		}

		juiceParticles.Stop();
	}
}
