/*
 * Stores three public float values that Unity serializes into a ScriptableObject asset.
 */
using UnityEngine;

public class SpineParticleSetting : ScriptableObject
{
	public float pLight;
	public float pPhase;
	public float pFrequency;
}
