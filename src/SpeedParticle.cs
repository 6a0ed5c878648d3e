/*
 * Turns the particle effect to match the z rotation of the last road piece. It then tweens a value
 * from the current emission rate, up to 30 over 0.5 s on start or down to 0 over 1.5 s on stop,
 * and reports each value to OnEmittionUpdate.
 */
using UnityEngine;
using GarnoNo;

public class SpeedParticle : RGMonoBehaviour {

	public void StartEmitting(Transform lastRoadTransform){
        // With no road transform, nothing changes: neither the rotation nor the tween.
        if(lastRoadTransform == null)
            return;
        transform.rotation = Quaternion.Euler(0,0,lastRoadTransform.localRotation.eulerAngles.z);
        var emitter = particleSystem.emission;


        // Stopping all tweens on this object first keeps a start tween and a stop tween from
        // running at the same time.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", emitter.rateOverTime.constant, "to", 30f, "time", .5f, "easetype", iTween.EaseType.easeInSine, "onUpdate", "OnEmittionUpdate"));
    }

    public void StopEmitting(){
        iTween.Stop(gameObject);
        var emitter = particleSystem.emission;
        iTween.ValueTo(gameObject, iTween.Hash("from", emitter.rateOverTime.constant, "to", 0f, "time", 1.5f, "easetype", iTween.EaseType.easeInSine, "onUpdate", "OnEmittionUpdate"));
    }

    private void OnEmittionUpdate(float value){
    }

	
}
