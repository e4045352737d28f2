// Stand-in for the AmplifyColorEffect camera image effect (colour grading through a lookup
// texture). Nothing is rendered: the component only holds the fields the game sets.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
}
