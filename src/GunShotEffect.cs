/*
 * Plays a gunshot effect on demand: with isLight set it flashes the attached Light briefly,
 * otherwise it emits one burst from the attached ParticleEmitter.
 */
using UnityEngine;

public class GunShotEffect : MonoBehaviour {
	
	ParticleEmitter pe;
	
	Light lt;
	
	public bool isLight;
	bool showLight=true;
	// Use this for initialization
	void OnEnable () {
	if(isLight){lt = this.GetComponent<Light>();}else{pe = this.GetComponent<ParticleEmitter>();};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowGunShotEffect()
	{
		if(isLight)
		{
			ShowLight();
		}else
		{
			EmitParticlesOnCall();
		}
	}
	
	void EmitParticlesOnCall()
	{
		// When no emitter is cached, it fetches one and calls itself again to emit.
		if(pe==null)
		{
			pe = this.GetComponent<ParticleEmitter>();
			EmitParticlesOnCall();
		}
		else
		{
			pe.Emit();
		}
	}
	
	/// <summary>
	/// Each call flips the light. The first call turns it on and schedules itself 0.2 s later to
	/// turn it off, so a shot fired during a flash ends that flash at once.
	/// </summary>
	void ShowLight()
	{
		if(showLight)
		{
			lt.enabled=true;
			showLight=false;
			CancelInvoke("ShowLight");
			Invoke("ShowLight", 0.2f);
		}else
		{
			lt.enabled=false;
			showLight=true;
			CancelInvoke("ShowLight");
		}
	}
}
