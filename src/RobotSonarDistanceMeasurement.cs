/*
 * Simulates a sonar that reports the nearest objects. RunSensor groups ray hits by object, sorts
 * them by distance, and writes scaled distances and hit-share brightness into the handler's slots.
 * Init picks the scale and the no-echo value for the current platform.
 */
using Binder;
using System;
using System.Linq;
using UnityEngine;

public class RobotSonarDistanceMeasurement : ProximitySensor
{
    private int scale = 100;
    private int noEchoValue = -1;

    private BinderData.DistanceSensor handler;
	
    protected override BinderData.Sensor Handler {
        get { return handler; }
    }

    protected override void Init(int channelIndex) {
		handler = new BinderData.DistanceSensor(channelIndex);
        base.Init(channelIndex);
        // Cortex and PIC report -1 for no echo; the other platforms report the maximum range, so
        // maxDistance 2.6 gives 2600 on VexIQ and 260 otherwise.
        switch (PlatformInfo.current.id) {
        case TPlatformType.VexCortex:
        case TPlatformType.VexPIC:
            scale = 100;
            noEchoValue = -1;
            break;
        case TPlatformType.VexIQ:
            scale = 1000;
            noEchoValue = Mathf.RoundToInt(maxDistance * scale);
            break;
        default:
            scale = 100;
            noEchoValue = Mathf.RoundToInt(maxDistance * scale);
            break;
        }
    }

    private void Reset() {
        // Editor defaults for range, beam width and ray count.
        maxDistance = 2.6f;
        beamWidth = 40;
        numRays = 50;
    }

    protected override void RunSensor() {
        // Hits on the same rigidbody, or on the same transform when there is none, count as one
        // object with its nearest distance and hit count.
        var dists = GetReading()
            .Where(p => p.collider != null)
            .GroupBy(p => (p.rigidbody ? (Component) p.rigidbody : p.transform))
            .Select(o => new { Min = o.Min(p => p.distance), Count = o.Count() })
            .OrderBy(o => o.Min);

        int i = 0;
        foreach (var o in dists) {
            if (BinderData.DistanceSensor.MaxIndex <= i) {
                handler.DistanceValue(i).Value = noEchoValue;
                break;
            }
            if (Mathf.RoundToInt(o.Min * scale) == -1) {
                handler.DistanceValue(i).Value = noEchoValue;
            } else {
                handler.DistanceValue(i).Value =
                    Mathf.RoundToInt(o.Min * scale);
            }
			
            // Brightness is the share of rays hitting the object, using integer math: 10 of 50
            // rays gives 51.
            handler.BrightnessValue(i).Value = o.Count * 255 / numRays;
            i++;
        }

        // Unused slots, up to the smaller of MaxIndex and numRays, are cleared to no echo with
        // zero brightness.
        for (; i < Mathf.Min(BinderData.DistanceSensor.MaxIndex, numRays); i++) {
            handler.DistanceValue(i).Value = noEchoValue;
            handler.BrightnessValue(i).Value = 0;
        }
    }
}
