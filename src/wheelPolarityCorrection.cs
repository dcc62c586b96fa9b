/*
 * When the enabled field is set and the platform is Ouya or Android, it sets the scale of each
 * driver control whose first axis reads "MixRight" to -1. It also sets this object's hinge joint
 * axis from xValue, yValue and zValue.
 */
using UnityEngine;

public class wheelPolarityCorrection : MonoBehaviour {

    public bool enabled = false;
    public int xValue, yValue, zValue;

    void Awake()
    {
        if (enabled)
        {
            if (BinderData.PlatformType == TPlatformType.TPT_OUYA || BinderData.PlatformType == TPlatformType.TPT_ANDROID)
            {
                foreach (InputMapping mapping in RobotInfo.current.levelsettings.driverControls)
                {
                    // Only each mapping's first axis is checked, by its string form.
                    if (mapping.axes[0].ToString() == "MixRight")
                    {
                        mapping.axes[0].scale = -1;
                    }
                }
                hingeJoint.axis = new Vector3(xValue, yValue, zValue);
            }
        }
	}

    void Update()
    {
    }
}
