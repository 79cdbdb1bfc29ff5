// Stand-in for the device's display metrics: its density is the screen's dpi.
using UnityEngine;

public class DisplayMetricsAndroid
{
	public static int DensityDPI
	{
		get { return (int)Screen.dpi; }
	}
}
