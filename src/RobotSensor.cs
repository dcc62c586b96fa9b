/*
 * Base for simulated sensors. Awake resolves the sensor's Binder channel from the robot
 * configuration and the current platform's sensor ports, then passes the index to Init, where a
 * subclass creates its handler. FixedUpdate calls RunSensor each physics step only once Handler is
 * non-null.
 */
using Binder;
using System;
using System.Linq;
using UnityEngine;

public abstract class RobotSensor : RobotDevice
{
    protected abstract BinderData.Sensor Handler {
        get;
    }

    protected abstract void RunSensor();

    protected void Awake() {
        // A failed lookup at any step logs a warning and disables the component without calling
        // Init.
        RobotInfo.Sensor sensorInfo = RobotInfo.current.sensors.Lookup(name);
        if (sensorInfo == null) {
            Debug.LogWarning("Could not find configuration for sensor " + name);
            enabled = false;
        } else {
            RobotInfo.Device.Connection connection = sensorInfo.connections
                .Where(c => c.platform == PlatformInfo.current.id)
                .FirstOrDefault();
            if (connection == null) {
                Debug.LogWarning("No active connection under current platform for sensor " + name);
                enabled = false;
            } else {
                int channelIndex = PlatformInfo.current.ports
                    .Where(p => p.type == RobotInfo.Device.Type.sensor)
                    .Lookup(connection.port).binderChannel;
                if (channelIndex < 0) {
                    Debug.LogWarning("No associated Binder channel for sensor " + name);
                    enabled = false;
                } else {
                    Init(channelIndex);
                }
            }
        }
    }

    protected void FixedUpdate() {
        if (Handler == null) {
            return;
        }
        RunSensor();
    }

    protected virtual void Init(int channelIndex) {
    }
}
