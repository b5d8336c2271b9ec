using UnityEngine;

/*
 * An air pump (tag "airPump"): a football or balloon inside its trigger gains airPerTick air
 * each physics step.
 */
public class airpumpScript : MonoBehaviour
{
    public float airPerTick = 0.005f;
}
