/*
 * Holds a skin's hand meshes for running, carrying and idling, plus a display name, all set in the
 * Inspector and exposed read-only.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CharacterSkin : MonoBehaviour
{
	[SerializeField]
	private Mesh handMeshRun;
	[SerializeField]
	private Mesh handMeshCarry;
	[SerializeField]
	private Mesh handMeshIdle;

	[SerializeField]
	private string name;

	public Mesh HandMeshRun
	{
		get { return handMeshRun; }
	}

	public Mesh HandMeshCarry
	{
		get { return handMeshCarry; }
	}

	public Mesh HandMeshIdle
	{
		get { return handMeshIdle; }
	}

	public string Name
	{
		get { return name; }
	}
}
