using Binder;
using System;
using System.Linq;
using UnityEngine;

/** Attach to the root robot object, with children that have at least one RobotMotor somewhere in their hierarchy.**/
[RequireComponent(typeof(AudioSource))]
public class RobotSounds : MonoBehaviour
{
	/**Passed the maximum command magnitude.
	 * Higher values will sound the engine noise higher.**/
	public float EngineNoiseFactorq = 0.3f;
	/** Sound occurring when objects collide **/
	public AudioClip crunchSound;
	/**The minimum relative velocity magnitude
	 * that will cause a crunch noise to be played.**/
	public float crunchVelocityThreshold;
	/** Sound emitted while engines are running **/
	public AudioClip engineSound;
	/** Sound emitted when robot is first created **/
	public AudioClip robotStartSound;
	
	private RobotMotor[] motors;
	
	private void Awake() {
		motors = this.FindComponentsInDescendents<RobotMotor>().ToArray();
		audio.clip = engineSound;
	}
	private void Start() {
		//Startup
		if (Options.enableSound && robotStartSound != null) {
			audio.PlayOneShot(robotStartSound);
		}

	}
	private void Update() {
		//Engine noise
		var validMotors = motors.Where(m => !Single.IsNaN(m.command));
		var commands = validMotors.Any() ? validMotors.Max(m => Mathf.Abs(m.command)) : 0;
		if (Options.enableSound) {
			// Pitch is 1 at half command. With a factor of 0.3, full command gives 1.3 and a
			// command near zero gives about 0.77.
			audio.pitch = Mathf.Pow(1+EngineNoiseFactorq, 2*(commands-0.5f));
			// Engine sound pauses only when every valid command is exactly zero.
			if (commands == 0) {
				audio.Pause();
			}
			else {
				if (!audio.isPlaying) {
					audio.Play();
				}
			}
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		//Crunch and screech
		if (collision.relativeVelocity.magnitude > crunchVelocityThreshold && Options.enableSound 
			&& crunchSound != null) {
			// The sound plays at the average contact point, with volume equal to the impact speed.
			AudioSource.PlayClipAtPoint(crunchSound, collision.contacts.Average3(p => p.point), collision.relativeVelocity.magnitude); 
		}
	}
}
