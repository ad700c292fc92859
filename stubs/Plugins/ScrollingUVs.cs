// Stand-in for the scrollinguvs package's ScrollingUVs component (scrolls a material's texture,
// e.g. tank treads). The scripts only switch it on and off through enabled; there is no art to
// scroll here, so it does nothing else.
using UnityEngine;

namespace scrollinguvs
{
    public class ScrollingUVs : MonoBehaviour
    {
    }
}
