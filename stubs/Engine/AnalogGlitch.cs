// Stand-in for the camera's glitch image effect (Kino.AnalogGlitch): it holds the two settings the
// game drives; the effect itself is rendering and is not rebuilt.
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
        public float scanLineJitter;
        public float colorDrift;
    }
}
