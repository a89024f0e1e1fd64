/*
 * Builds a flat, procedurally generated mesh for the stretched sling body when the component
 * wakes, and lets the owning piece tint it through a SetColor message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class PiggyBody2 : MonoBehaviour {

// internals
	private Renderer render;

	void Awake () {
		render = GetComponent<Renderer>();
		CreateMesh();
	}

	private void CreateMesh(){
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();

		// The ten vertices lie on the y = 0 plane: a straight edge from x -0.5 to 0.5 at z = 0,
		// then seven points curving back to a tip at z = -1.
		vertices.Add(new Vector3(-0.5f, 0, 0));
		vertices.Add(new Vector3(0, 0, 0));
		vertices.Add(new Vector3(0.5f, 0, 0));
		vertices.Add(new Vector3(0.25f, 0, -0.75f));
		vertices.Add(new Vector3(0.16000003f, 0, -0.90f));
		vertices.Add(new Vector3(0.07999998f, 0, -0.975f));
		vertices.Add(new Vector3(0, 0, -1f));
		vertices.Add(new Vector3(-0.09f, 0, -0.975f));
		vertices.Add(new Vector3(-0.16999999f, 0, -0.90f));
		vertices.Add(new Vector3(-0.25f, 0, -0.75f));

		// Eight triangles fan out from vertex 1 at the origin across the outline, so scaling z
		// stretches the curved tip backwards.
		triangles.Add(0);
		triangles.Add(1);
		triangles.Add(9);
		triangles.Add(1);
		triangles.Add(8);
		triangles.Add(9);
		triangles.Add(1);
		triangles.Add(7);
		triangles.Add(8);
		triangles.Add(1);
		triangles.Add(6);
		triangles.Add(7);
		triangles.Add(1);
		triangles.Add(5);
		triangles.Add(6);
		triangles.Add(1);
		triangles.Add(4);
		triangles.Add(5);
		triangles.Add(1);
		triangles.Add(3);
		triangles.Add(4);
		triangles.Add(1);
		triangles.Add(2);
		triangles.Add(3);
	
		Mesh mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
	}

	public void SetColor(Color _color) {
		// Reading render.material gives this renderer its own material instance, so the tint
		// affects only this body.
		render.material.color = _color;
	}

}
