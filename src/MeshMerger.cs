/*
 * Merges meshes into one skinned mesh on this object at startup. Each source mesh becomes one bone
 * bound to its own transform, with an identity bind pose and full weight, so its vertices follow
 * that object's transform. The source renderers are disabled, and this object's MeshRenderer is
 * replaced by a SkinnedMeshRenderer using one material.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start () {
		
		// With no meshes assigned, every MeshFilter in the hierarchy is used, including this
		// object's own.
		if (meshFilters.Length == 0) {
			Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[filters.Length];
			int i = 0;
			foreach(Component filter in filters){			
				meshFilters[i] = (MeshFilter)filter;
				i++;
			};
		}
		
		int numVerts = 0;
		int numNormals = 0;
		int numTriangles = 0;
		int uv = 0;
		foreach(MeshFilter filter in meshFilters){
			numVerts += filter.mesh.vertices.Length;
			numNormals += filter.mesh.normals.Length;
			numTriangles += filter.mesh.triangles.Length;
			uv += filter.mesh.uv.Length;
			
			// Without an assigned material, the first source renderer's material is used for the
			// whole merged mesh.
			if(material == null){
				material = filter.gameObject.GetComponent<Renderer>().material;
			}
		}
		
		Vector3[] vertices = new Vector3[numVerts];
		Vector3[] normals = new Vector3[numNormals];
		
		Transform[] bones = new Transform[meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		
		BoneWeight[] weights = new BoneWeight[numVerts];
		int[] triangles = new int[numTriangles];
		Vector2[] UVs = new Vector2[uv];
		
		int currentVert = 0;
		int currentNormal = 0;
		int currentTriangle = 0;
		int currentUV = 0;
		
		int currentBone = 0;
		foreach(MeshFilter filter in meshFilters){
			// Indices are offset by the vertex count copied so far, before this mesh's own
			// vertices are added: after a 24-vertex mesh, index 0 of the next mesh becomes 24.
			foreach (int meshTri in filter.mesh.triangles){
				triangles[currentTriangle++] = meshTri + currentVert;
			}
			
			bones[currentBone] = filter.transform;
			bindPoses[currentBone] = Matrix4x4.identity;
			
			
			foreach(Vector3 meshVert in filter.mesh.vertices){
				weights[currentVert].weight0 = 1;
				weights[currentVert].boneIndex0 = currentBone;
				vertices[currentVert++] = meshVert;
			}
			
			foreach(Vector3 meshNorm in filter.mesh.normals){
				normals[currentNormal++] = meshNorm;
			}
			
			foreach(Vector2 uvs in filter.mesh.uv){
				UVs[currentUV++] = uvs;
			}
			
			currentBone++;
			
			// Hides the source so it is not drawn alongside the merged mesh.
			MeshRenderer renderer = filter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if(renderer){
				renderer.enabled = false;
			}
		}
		

		Mesh mesh = new Mesh();
		mesh.name = this.gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = weights;
		mesh.uv = UVs;
		// Triangles are set after vertices because Unity checks each index against the vertex
		// count.
		mesh.triangles = triangles;
		mesh.bindposes = bindPoses;
		
		// An object holds one renderer, so this object's own, disabled above, makes way.
		if(GetComponent<MeshRenderer>()){
			DestroyImmediate(GetComponent<MeshRenderer>());
		}
		SkinnedMeshRenderer skinnedRenderer = this.gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		skinnedRenderer.sharedMesh = mesh;
		skinnedRenderer.bones = bones;
		GetComponent<Renderer>().material = material;
	}
}
