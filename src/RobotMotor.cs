/*
 * Simulates one robot motor by driving its RobotJoints through a linear torque-speed model. Awake
 * finds the motor's Binder channel for the current platform and sets torque, speed and deadband by
 * motor type, scaled by the gear train. Start must run before FixedUpdate, because it resets state
 * and puts the channel in Power mode. On each physics step FixedUpdate applies the Binder command
 * while the emulator runs, and each RunMotor call during that step raises numCommands. If nothing
 * commanded the motor, FixedUpdate applies the channel's brake mode and then clears the counter.
 */
using Binder;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RobotMotor : PositionedDevice
{	
	private const float DIAMETRAL_PITCH = 24f;
	
	/// <summary>
	/// Gear train in order; calculateWithGears multiplies by the first, third, ... entries and
	/// divides by the second, fourth, ... ones.
	/// </summary>
	public List<RobotMotor.Gear> gears = new List<RobotMotor.Gear>();
	
	public MotorType motor;
	/// <summary>
	/// Output torque is split evenly among these joints; when the array is empty, FixedUpdate and
	/// RunMotor do nothing.
	/// </summary>
	public RobotJoint[] drivenJoints;

	/// <summary>
	/// Set per motor type in Awake and already scaled by the gear train, so RunMotor compares them
	/// directly with joint values.
	/// </summary>
	private float maxTorque;
	private float maxSpeed;
	private float brakingTorque;
	
	/// <summary>
	/// In Power mode, a command whose magnitude after dividing by 127 is below this is dropped,
	/// which lets the motor brake.
	/// </summary>
	private float deadband;

	internal BinderData.Motor binderChannel;
	/// <summary>
	/// Motor followed in Slave mode; it is looked up again whenever its channel index no longer
	/// matches the SetPoint.
	/// </summary>
	private RobotMotor master;

	private float prevError;
	private float prevCommand;
	public bool isBraking;
	private float brakeTime;
	/// <summary>
	/// Number of RunMotor calls during the current physics step; zero at the end of FixedUpdate
	/// means the motor was not commanded and should brake.
	/// </summary>
	private int numCommands;
	/// <summary>
	/// Encoder position that the motorHold brake tries to keep; it is refreshed during the first
	/// 0.2 s of each brake.
	/// </summary>
	private float holdPosition;

	public float kP = 0.01f;
	public float kI = 0.03f;
	public float kD = 0.002f;
	public float accumBound = 30f;
	public float slewRateLimit = 2f;
	public float targetError = 5f;
	/// <summary>
	/// These expose controller state; NaN means not computed this step, and a NaN command also
	/// marks the motor as idle for RobotSounds and Slave followers.
	/// </summary>
	public float accumError = float.NaN;
	public float command = float.NaN;
	public float P = float.NaN;
	public float I = float.NaN;
	public float D = float.NaN;
	
	/// <summary>
	/// The values are used directly as multipliers and divisors in calculateWithGears.
	/// </summary>
	public enum Gear : int {
		Tiny = 12,
		Small = 36,
		Medium = 60,
		Large = 84,
	}
	
	public enum MotorType : int {
		VexTwoWireMotor269 = 0,
		VexTwoWireMotor393 = 1,
		VexTwoWireMotor393HighSpeed = 2,
		HitecServo475HB = 3,
		TetrixMotor = 4,
		NXTMotor = 5,
		MatrixMotor = 6,
		MatrixServo = 7,
		VexIQMotor = 8,
		VexTwoWireMotor393TurboSpeed = 9,
	}
	
	/** Unity callbacks **/

	protected void Reset() {
		// Editor default: drive every RobotJoint on the same GameObject.
		drivenJoints = GetComponents<RobotJoint>();
	}

	protected void Awake() {
		// Configuration is found by GameObject name; any failed step below logs a warning, leaves
		// binderChannel null and disables the component.
		RobotInfo.Motor motorInfo = RobotInfo.current.motors.Lookup(name);
		if (motorInfo == null) {
			Debug.LogWarning("Could not find configuration for motor " + name);
			binderChannel = null;
			enabled = false;
		} else {
			RobotInfo.Device.Connection connection = motorInfo.connections
				.Where(c => c.platform == PlatformInfo.current.id)
				.FirstOrDefault();
			if (connection == null) {
				Debug.LogWarning("No active connection under current platform for motor " + name);
				binderChannel = null;
				enabled = false;
			} else {
				// The connection's port is resolved among the platform's motor ports; a negative
				// channel index means the port has no Binder channel.
				int channelIndex = PlatformInfo.current.ports
					.Where(p => p.type == RobotInfo.Device.Type.motor)
					.Lookup(connection.port).binderChannel;
				if (channelIndex < 0) {
					Debug.LogWarning("No associated Binder channel for motor " + name);
					binderChannel = null;
					enabled = false;
				} else {
					binderChannel = new BinderData.Motor(channelIndex);
					binderChannel.EncoderChannel = -1;
				}
			}
		}

		// Base values per motor type, before gear scaling; each listed type brakes with its full
		// max torque, and a type not listed leaves all four at zero.
		switch(motor) {
		case MotorType.VexTwoWireMotor269:
			maxTorque = 0.9717f;
			maxSpeed = 600f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.VexTwoWireMotor393:
			maxTorque = 1.668f;
			maxSpeed = 600f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.VexTwoWireMotor393HighSpeed:
			maxTorque = 1.039f;
			maxSpeed = 960f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.VexTwoWireMotor393TurboSpeed:
			maxTorque = 0.7f;
			maxSpeed = 1440f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.HitecServo475HB:
			maxTorque = 0.4802f;
			maxSpeed = 300f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.TetrixMotor:
			maxTorque = 2.118f;
			maxSpeed = 912f;
			brakingTorque = maxTorque;
			deadband = 0.05f;
			break;
		case MotorType.NXTMotor:
			maxTorque = 0.5028f;
			maxSpeed = 960f;
			brakingTorque = maxTorque;
			deadband = 0.15f;
			break;
		case MotorType.MatrixMotor:
			maxTorque = 0.5639f;
			maxSpeed = 696f;
			brakingTorque = maxTorque;
			deadband = 0.05f;
			break;
		case MotorType.MatrixServo:
			maxTorque = 0.6374f;
			maxSpeed = 428f;
			brakingTorque = maxTorque;
			deadband = 0.05f;
			break;
		case MotorType.VexIQMotor:
			maxTorque = 0.414f;
			maxSpeed = 720f;
			brakingTorque = maxTorque;
			deadband = 0.1f;
			break;
		}
		// Torque takes the inverse of the speed factor; gears Small then Large give speed × 36/84
		// ≈ 0.43 and torque × 84/36 ≈ 2.33.
		maxTorque *= calculateWithGears(gears, false);
		maxSpeed *= calculateWithGears(gears, true);
		brakingTorque *= calculateWithGears(gears, false);
	}

	/// <summary>
	/// Uses binderChannel from Awake; when Awake has disabled the component, Unity does not call
	/// Start. The hold target starts at the encoder position, or 0 without an encoder.
	/// </summary>
	protected void Start() {
		accumError = 0;
		numCommands = 0;
		holdPosition = binderChannel.Encoder != null ? binderChannel.Encoder.Position.Value : 0;
		binderChannel.Command = 0;
		binderChannel.Mode = TBinderMotorMode.Power;
		Init();
	}

	protected void OnDisable() {
		// A NaN command marks the motor idle; RobotSounds skips it and Slave followers treat it as
		// 0.
		command = float.NaN;
	}

	protected virtual void Init() {
	}

	protected void FixedUpdate() {
		if (drivenJoints.Length == 0) {
			return;
		}
		// RunMotor is public, so commands can also come from outside this method; numCommands
		// counts them either way.
		if (RobotCControl.state == TEmulatorState.Running) {
			ApplyBinderCommand();
		}

		BinderData.Encoder encoder = null;
		TMotorBrakeModes brakeMode = TMotorBrakeModes.motorBrake;
		if (binderChannel != null) {
			brakeMode = binderChannel.Brake;
			encoder = binderChannel.Encoder;
		}
		// Holding needs an encoder, so without one it falls back to plain braking.
		if (brakeMode == TMotorBrakeModes.motorHold && encoder == null) {
			brakeMode = TMotorBrakeModes.motorBrake;
		}

		bool wasBraking = isBraking;
		isBraking = numCommands == 0;
		if (isBraking) {
			switch (brakeMode) {
			case TMotorBrakeModes.motorBrake:
				// Brake torque scales with how fast the joints still turn: at half maxSpeed, half
				// the braking torque pulls toward zero speed. This call raises numCommands, but
				// the counter is cleared at the end of the method.
				RunMotor(0, brakingTorque * Mathf.Clamp01(Mathf.Abs(drivenJoints.Average(j => j.Velocity)) / maxSpeed));
				accumError = 0;
				prevCommand = 0;
				break;
			case TMotorBrakeModes.motorHold:
				// brakeTime marks when braking began, so the motor brakes hard for the first 0.2 s
				// before the position hold starts.
				if (!wasBraking) {
					brakeTime = Time.fixedTime;
				}
				// During this window holdPosition follows the encoder, so the hold target is where
				// the motor settles, not where braking began.
				if (Time.fixedTime < brakeTime + 0.2f) {
					RunMotor(0, brakingTorque);
					holdPosition = encoder.Position.Value;
					accumError = 0;
					prevCommand = 0;
				} else {
					float error = holdPosition - encoder.Position.Value;
					accumError += error * Time.fixedDeltaTime;
					float derivative = (error - prevError) / Time.fixedDeltaTime;
					prevError = error;
					// The integral is clamped to ±accumBound (30 by default) to limit windup.
					if (Mathf.Abs(accumError) > accumBound) {
						accumError = Mathf.Sign(accumError) * accumBound;
					}
					P = kP * error;
					I = kI * accumError;
					D = kD * derivative;
					// The hold only pushes once the integral term exceeds 0.01 in magnitude. The
					// output is then clamped to full power and slew-limited, e.g. 2 × 0.02 s =
					// 0.04 change per step.
					if (Mathf.Abs(I) > 0.01f) {
						command = P + I + D;
						command = Mathf.Clamp(command, -1, 1);
						command = Mathf.MoveTowards(prevCommand, command, slewRateLimit * Time.fixedDeltaTime);
					} else {
						command = 0;
					}
					prevCommand = command;
					RunMotor(command);
				}
				break;
			// Other brake modes let the joints coast: no drive is applied and the controller state
			// is reset.
			default:
				accumError = 0;
				prevCommand = 0;
				break;
			}
			command = float.NaN;
		}
		// Reset so the next step counts only its own commands.
		numCommands = 0;
	}

	/// <summary>
	/// Turns the channel's command, mode and setpoint into a power level from -1 to 1 for RunMotor,
	/// unless Power mode drops it inside the deadband.
	/// </summary>
	protected void ApplyBinderCommand() {
		if (binderChannel == null) {
			return;
		}
		command = binderChannel.Command;
		// Binder commands run from -127 to 127; 64 becomes about 0.50.
		command = Mathf.Clamp(command / 127f, -1, 1);
		BinderData.Encoder encoder = binderChannel.Encoder;
		P = float.NaN;
		I = float.NaN;
		D = float.NaN;

		switch (binderChannel.Mode) {
		// In Position mode the command's magnitude is a power limit and SetPoint is the target;
		// without an encoder the gear-scaled joint position is used.
		case TBinderMotorMode.Position: {
			float target = binderChannel.SetPoint;
			float position = encoder != null ? encoder.Position.Value : Position;
			// For this motor type the measured position is negated before the error is computed.
			if (motor == MotorType.VexTwoWireMotor269) {
				position *= -1;
			}
			float error = target - position;
			accumError += error * Time.fixedDeltaTime;
			float derivative = (error - prevError) / Time.fixedDeltaTime;
			prevError = error;
			if (Mathf.Abs(accumError) > accumBound) {
				accumError = Mathf.Sign(accumError) * accumBound;
			}
			P = kP * error;
			I = kI * accumError;
			D = kD * derivative;
			command = P + I + D;
			// Output is clamped to ±|Command|/127, so a Command of 64 caps power at about 0.50.
			command = Mathf.Clamp(command, -Mathf.Abs(binderChannel.Command) / 127f, Mathf.Abs(binderChannel.Command) / 127f);
			// On a sign change, prevCommand's sign is flipped and its magnitude kept, so the slew
			// limit does not ramp through zero before reversing.
			if (command * prevCommand < 0) {
				prevCommand = Mathf.Sign(command) * Mathf.Abs(prevCommand);
			}
			command = Mathf.MoveTowards(prevCommand, command, slewRateLimit * Time.fixedDeltaTime);
			// Within targetError (5 by default) the channel returns to Power with Command 0. The
			// command computed above still runs this step; next step the zero command falls inside
			// the deadband and the motor brakes.
			if (Mathf.Abs(error) < targetError) {
				prevCommand = 0;
				binderChannel.Command = 0;
				binderChannel.Mode = TBinderMotorMode.Power;
			}
			break;
		}
		case TBinderMotorMode.Velocity: {
			float target = binderChannel.SetPoint;
			float velocity = encoder != null ? encoder.Velocity.Value : Velocity;
			float error = target - velocity;
			accumError += error * Time.fixedDeltaTime;
			// A PI loop where kD is the proportional gain and kP the integral gain; the integral
			// is bounded so |kP × accumError| ≤ 1, i.e. ±100 with kP 0.01.
			if (Mathf.Abs(kP * accumError) > 1) {
				accumError = Mathf.Sign(accumError) / kP;
			}
			P = kD * error;
			I = kP * accumError;
			command = P + I;
			command = Mathf.Clamp(command, -Mathf.Abs(binderChannel.Command) / 127f, Mathf.Abs(binderChannel.Command) / 127f);
			if (command * prevCommand < 0) {
				prevCommand = Mathf.Sign(command) * Mathf.Abs(prevCommand);
			}
			command = Mathf.MoveTowards(prevCommand, command, slewRateLimit * Time.fixedDeltaTime);
			// A zero setpoint returns the channel to Power after this step; Command is left
			// unchanged.
			if (binderChannel.SetPoint == 0) {
				prevCommand = 0;
				binderChannel.Mode = TBinderMotorMode.Power;
			}
			break;
		}
		case TBinderMotorMode.Slave: {
			// In Slave mode SetPoint holds the master's channel index and Command a percentage of
			// the master's output.
			if (master == null || master.binderChannel.ChannelIndex != binderChannel.SetPoint) {
				master = transform.root
					.FindComponentsInDescendents<RobotMotor>(m => m.binderChannel != null && m.binderChannel.ChannelIndex == binderChannel.SetPoint)
					.FirstOrDefault();
				// Without a master the channel falls back to Power, and a command of 0 is still
				// sent to RunMotor.
				if (master == null) {
					Debug.LogWarning("Could not find master motor on channel " + binderChannel.SetPoint);
					binderChannel.Command = 0;
					binderChannel.Mode = TBinderMotorMode.Power;
					command = 0;
					break;
				}
			}
			BinderData.Encoder masterEncoder = master.binderChannel.Encoder;
			if (encoder != null && masterEncoder != null) {
				// Command 50 with the master's encoder at 200 targets 100; the correction uses the
				// same gain roles as Velocity mode, with no integral bound.
				float targetVelocity = masterEncoder.Velocity.Value * binderChannel.Command / 100f;
				float velocity = encoder.Velocity.Value;
				float error = targetVelocity - velocity;
				accumError += error * Time.fixedDeltaTime;
				P = kD * error;
				I = kP * accumError;
			} else {
				P = 0;
				I = 0;
				accumError = 0;
			}
			// Feed-forward: the master's last command scaled by the percentage, with an idle (NaN)
			// master counted as 0.
			float masterCommand = float.IsNaN(master.command) ? 0 : master.command * binderChannel.Command / 100f;
			command = masterCommand + P + I;
			break;
		}
		default:
			// A power below the deadband returns without calling RunMotor, so numCommands stays 0
			// and FixedUpdate brakes; Command 15 gives about 0.12, under 0.15.
			if (Mathf.Abs(command) < deadband) {
				command = 0;
				return;
			}
			accumError = 0;
			break;
		}
		RunMotor(command);
		prevCommand = command;
	}

	public void RunMotor(float command) {
		// Disabled or inactive motors ignore the call, so numCommands is not raised and
		// this.command keeps its old value.
		if (!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		command = Mathf.Clamp(command, -1, 1);
		this.command = command;
		// Joint speed in the commanded direction; motion against the command is negative and so
		// gets full torque.
		float speed = Mathf.Sign(command) * drivenJoints.Average(j => j.Velocity);
		// Torque falls linearly with speed, with a floor of 1%. At command 1 and half maxSpeed it
		// is 0.5 × maxTorque; at maxSpeed it is 0.01 × maxTorque.
		float torque = command * maxTorque * Mathf.Clamp(Mathf.Abs(1 - speed / maxSpeed), 0.01f, 1);
		// The target speed grows with the command's magnitude, while the direction is carried by
		// the sign of torque.
		speed = maxSpeed * Mathf.Abs(command);
		RunMotor(speed, torque);
	}

	protected void RunMotor(float speed, float torque) {
		if (drivenJoints.Length == 0) {
			return;
		}
		numCommands++;
		// Torque is split evenly (1.0 over two joints gives 0.5 each), while every joint gets the
		// full target speed.
		torque /= drivenJoints.Length;
		foreach (RobotJoint joint in drivenJoints) {
			joint.DriveJoint(torque, speed);
		}
	}

	public float Velocity {
		get { 
			// Motor-side speed: the average joint velocity divided by the gear speed factor.
			return drivenJoints.Average(j => j.Velocity) / calculateWithGears(gears, true);
        }
    }
  
    public override float Position {
        get {
            // Uses only the first driven joint, divided by the same factor; 0 when there are no
            // joints.
            return drivenJoints.Any() ? drivenJoints.First().Position / calculateWithGears(gears, true) : 0;
        }
    }

	/// <summary>
	/// Returns the chained speed factor, or its inverse as the torque factor when needSpeed is
	/// false; an empty list gives 1. With an odd count, the factor is also multiplied by the
	/// constant below, and by Deg2Rad for speed.
	/// </summary>
	private float calculateWithGears(List<RobotMotor.Gear> gears, bool needSpeed) {
		float effectiveGear = 1;
		bool isInput = true;
        foreach (RobotMotor.Gear g in gears) {
            if (isInput) {
                effectiveGear *= (int)g;
				isInput = false;
            }
            else {
                effectiveGear /= (int)g;
				isInput = true;
            }
        }
        if (gears.Count % 2 == 1) {
			effectiveGear *= 0.00052916666f; //Meters * effectiveGear = gear's circumference.
			if (needSpeed) {
				effectiveGear *= Mathf.Deg2Rad;
            }
        }
        if (!needSpeed) {
            effectiveGear = 1 / effectiveGear;
        }
        return effectiveGear;
    }
}
