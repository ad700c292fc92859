// Stand-in for the HUDFPS frame rate counter script. The game only reads the static fps and no
// scene object carries a counter, so it is measured straight from the last frame's unscaled
// length (frames per real second; a paused timeScale does not lower it).
using UnityEngine;

public static class HUDFPS
{
    public static float fps
    {
        get
        {
            return Time.unscaledDeltaTime > 0f ? 1f / Time.unscaledDeltaTime : 0f;
        }
    }
}
