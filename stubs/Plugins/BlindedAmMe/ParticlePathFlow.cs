// Stand-in for BLINDED_AM_ME's ParticlePathFlow (moves particles along a path): the component type only; nothing is simulated.
using UnityEngine;

namespace BLINDED_AM_ME
{
    public class ParticlePathFlow : MonoBehaviour
    {
    }
}
