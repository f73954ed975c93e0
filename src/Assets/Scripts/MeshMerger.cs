/*
 * Combines the meshes under this object into one skinned mesh at start-up. It gathers child
 * MeshFilters when none are assigned and sizes the combined arrays from summed lengths. It then
 * copies each source's data at running offsets and binds each source's vertices to that source's
 * Transform as a bone. Finally it hides the source renderers and adds a SkinnedMeshRenderer that
 * shows the result.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;

	
	void Start (){
		// An empty array means every MeshFilter found by GetComponentsInChildren is used, which
		// includes one on this object itself.
		if(meshFilters.Length==0) {
			//自分以下すべてのメッシュフィルタを、Mesh Filtersに収める
			Component[] sourcesComps = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[sourcesComps.Length];
			
			int i = 0;
			foreach(Component com in sourcesComps){
				meshFilters[i++] = ((MeshFilter)com);
			}
		}
		
		int totalVertices = 0;
		int totalNormals = 0;
		int totalTriangles = 0;
		int totalUVs = 0;
		
		foreach( MeshFilter meshF in meshFilters ) {
			totalVertices +=meshF.mesh.vertices.Length;
			totalNormals +=meshF.mesh.normals.Length;
			totalTriangles +=meshF.mesh.triangles.Length;
			totalUVs +=meshF.mesh.uv.Length;
			
			// When no material is assigned, only the first source's material is taken and applied
			// to the whole combined mesh.
			if( material == null ) {
				material = meshF.gameObject.GetComponent<Renderer>().material;
			}
		}
		
		Vector3[] vertices = new Vector3[totalVertices];
		Vector3[] normals = new Vector3[totalNormals];
		Transform[] transforms = new Transform[meshFilters.Length];
		Matrix4x4[] matrices = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[totalVertices];
		int[] triangles = new int[totalTriangles];
		Vector2[] uv = new Vector2[totalUVs];
		
		int vertStart = 0;
		int normStart = 0;
		int triStart = 0;
		int uvStart = 0;
		int index = 0;
		
		//ここから合体準備
		foreach( MeshFilter meshF in meshFilters ) {
			//三角面
			foreach( int t in meshF.mesh.triangles ) {
				// Indices are shifted by vertStart, the number of vertices copied from earlier
				// meshes; for example, if the first mesh has 4 vertices, the second mesh's index 0
				// becomes 4.
				triangles[triStart++] = t + vertStart;
			}
			//transform情報
			transforms[index] = meshF.transform;
			// Identity bind poses mean each vertex, kept in its source's local space, is placed by
			// its bone's Transform alone, so every part keeps its position and follows its source
			// object.
			matrices[index] = Matrix4x4.identity;
			
			//頂点
			foreach( Vector3 v in meshF.mesh.vertices ) {
				// Each vertex is bound fully, with weight 1, to the bone whose index matches its
				// source mesh's place in meshFilters.
				boneWeights[vertStart].weight0 = 1.0F;
				boneWeights[vertStart].boneIndex0 = index;
				vertices[vertStart++] = v;
			}
			
			//法線
			foreach( Vector3 n in meshF.mesh.normals ) {
				normals[normStart++] = n;
			}
			
			//UV
			foreach( Vector2 uvv in meshF.mesh.uv ) {
				uv[uvStart++] = uvv;
			}
			
			//次のオブジェクトへ
			index++;
			
			//もとのメッシュを見えなくする
			MeshRenderer r = meshF.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if( r ) {
				r.enabled = false;
			}
		}
		
		//Mesh作成
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights= boneWeights;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.bindposes = matrices;
		
		//Meshを登録
		SkinnedMeshRenderer rr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		rr.sharedMesh = mesh;
		rr.bones = transforms;
		
		//material登録
		gameObject.GetComponent<Renderer>().material = material;
	}
}
