/*
 * Cuts the material's main texture into a grid of tile textures and plays them as a looping
 * flipbook, while scrolling the texture offset and bobbing each mesh vertex on a sine wave. Start
 * must run first: it caches the renderer and filter, snapshots the original vertices with a random
 * start phase per vertex, and builds the tiles. Update then reads that state every frame.
 */
using UnityEngine;

public class LBSpriteSheet : MonoBehaviour {
	
	public int TileX 			= 8;
	public int TileY 			= 8;
	
	public int Frames 			= 24;
	
	public float WaveRange 		= 0.1f;
	public float WaveFrequency 	= 1.0f;
	
	public float RollingSpeedX  = 0.0f;
	public float RollingSpeedY  = 0.0f;
	
	protected MeshRenderer 		mMeshRender;
	protected MeshFilter 		mMeshFilter;
	
	protected Texture2D[] 		mSegmentTextures;
	protected float 			mSpriteSheetIndex;
	
	protected float[] 			mVerticesTime;
	protected Vector3[] 		mVertices;
	
	// Use this for initialization
	void Start () {
		NecessaryPartsTest();
		ResetTextures();
	}
	
	// Update is called once per frame
	void Update () {
		mSpriteSheetIndex += Time.deltaTime * Frames;
		// The cast truncates the running frame count and the modulo wraps it, so with Frames 24
		// and 64 tiles, 3 seconds gives 72 % 64 = 8.
		var index = (int)mSpriteSheetIndex % mSegmentTextures.Length;
		mMeshRender.material.mainTexture = mSegmentTextures[index];
		
		mMeshRender.material.mainTextureOffset += new Vector2(RollingSpeedX, RollingSpeedY) * Time.deltaTime;
		
		if(WaveRange!=0){
			var verts = mMeshFilter.mesh.vertices;
			for (int i = 0; i <verts.Length; i++) {
				// Each height is rebuilt from the saved original, so the wave swings around the
				// rest position rather than drifting.
				verts[i] = new Vector3(mVertices[i].x,  mVertices[i].y  + WaveRange * Mathf.Sin(mVerticesTime[i]), mVertices[i].z);
				mVerticesTime[i] += Time.deltaTime * WaveFrequency;
			}
		
			mMeshFilter.mesh.vertices = verts;
		}
	}
	
	protected void NecessaryPartsTest(){
		mMeshRender = gameObject.GetComponent<MeshRenderer>();
		if(mMeshRender==null || mMeshRender.material==null){
			Debug.LogError("Need a MeshRender and material!!!!");
		}
		
		mMeshFilter = gameObject.GetComponent<MeshFilter>();
		if(mMeshFilter==null || mMeshFilter.mesh==null){
			Debug.LogError("Need a mMeshFilter and mesh!!!!");
		}
		
		mVerticesTime = new float[mMeshFilter.mesh.vertices.Length];
		for (int i = 0; i < mVerticesTime.Length; i++) {
			mVerticesTime[i] = Random.Range(0.0f, 360.0f);
		}
		
		mVertices = new Vector3[mMeshFilter.mesh.vertices.Length];
		for (int i = 0; i < mVertices.Length; i++) {
			mVertices[i] = mMeshFilter.mesh.vertices[i];
		}
	}
	
	protected void ResetTextures(){
		mSpriteSheetIndex = 0.0f;
		
		var size = TileX * TileY;
		mSegmentTextures = new Texture2D[size];
		
		var texture = (Texture2D)mMeshRender.material.mainTexture;
		// Integer division drops leftover pixels, so a 100 pixel wide texture with TileX 8 gives
		// 12 pixel tiles.
		var tileWidth   = texture.width / TileX;
		var tileHeight  = texture.height / TileY;
		
		Color[] colors;
		int index;
		
		for(int y=0; y<TileY; y++){
			for(int x=0; x<TileX; x++){
				index = x + y*TileX;
				// GetPixels counts rows from the bottom, so y 0 reads the top row of tiles.
				colors = texture.GetPixels(tileWidth*x, tileHeight*(TileY-y-1), tileWidth, tileHeight);
				mSegmentTextures[index] = new Texture2D(tileWidth, tileHeight);
				mSegmentTextures[index].SetPixels(colors);
				mSegmentTextures[index].Apply();
			}
		}
	}
}
