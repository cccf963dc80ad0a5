// Stand-in for EffectSettings (an effects package's component): holds the target and motion values its driver sets.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
    public float MoveDistance;
    public float MoveSpeed;
}
