/*
 * An empty component, added to the Animal prefab built in Scenes.
 */
using UnityEngine;

public class MobAnimator : MonoBehaviour {
}
