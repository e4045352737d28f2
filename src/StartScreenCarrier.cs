/*
 * NextAnimation plays one randomly chosen clip of this object's Animation from the start. On half
 * the calls it also spawns a random prefab beside it, posed at its first frame.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class StartScreenCarrier : MonoBehaviour {

    void Start() {
    }

    public List<GameObject> animationPrefabs;

    public void NextAnimation() {
        int counter = 0;
        // Range with ints excludes the max, so index runs from 0 to count - 1. That index is
        // matched by counting states as they are enumerated.
        int index = Random.Range(0, animation.GetClipCount());
        Logger.Log("Starting anim " + index + "/" + animation.GetClipCount(), "default");
        foreach(AnimationState state in animation) {
            if(counter == index) {
                animation.Rewind(state.name);
                animation.Play(state.name);
            }
            counter++;
        }

        if (Random.value < .5f) return;

        GameObject a = Instantiate(animationPrefabs[Random.Range(0, animationPrefabs.Count)]) as GameObject;
        a.transform.parent = this.transform.parent;
        Utils.SetTransformToIdentity(a);
        a.animation.Play();
        a.SampleAnimation(a.animation.clip, 0);
    }
}
