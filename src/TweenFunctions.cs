/*
 * Static easing curves: each maps the elapsed time over fullTime to a value moving from startVal
 * by deltaVal, so time 0 gives startVal and time fullTime gives startVal + deltaVal.
 */
using UnityEngine;

public class TweenFunctions
{

    public static float linear(float time, float startVal, float deltaVal, float fullTime) {
        return startVal + deltaVal * (time / fullTime);
    }

    /// <summary>
    /// Quintic polynomial whose coefficients sum to 1 (33.3025 - 106.3025 + 126 - 67 + 15), so it
    /// ends exactly on the target; along the way it passes the target, reaching about 1.09 at t =
    /// 0.3.
    /// </summary>
    public static float elastic(float time, float startVal, float deltaVal, float fullTime)
    {
        time /= fullTime;
        float time2 = time * time;
        float time3 = time2 * time;
        return startVal + deltaVal * (33.3025f * time3 * time2 + -106.3025f * time2 * time2 + 126.0f * time3 + -67.0f * time2 + 15.0f * time);
    }

    /// <summary>
    /// Computes 6t^5 - 15t^4 + 10t^3, which starts and ends with zero speed; at half the time it
    /// gives exactly half the change.
    /// </summary>
    public static float inOutQuintic(float time, float startVal, float deltaVal, float fullTime)
    {
        time /= fullTime;
        float time2 = time * time;
        float time3 = time2 * time;
        return startVal + deltaVal * (6.0f * time3 * time2 + -15.0f * time2 * time2 + 10 * time3);
    }
}
