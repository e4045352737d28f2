// Stand-in for the FastBloom camera image effect. Nothing is rendered: the game only switches
// the component on and off (Behaviour.enabled).
using UnityEngine;

public class FastBloom : MonoBehaviour
{
}
