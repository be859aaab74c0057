/*
 * On Start, collects every child object and packs their distinct main textures into one square
 * atlas. It rewrites each mesh's UVs to point at its texture's cell and gives every child one
 * shared material that uses the atlas. Static children are then merged into a single mesh on this
 * object, and their own meshes and renderers are cleared. GetTextureSize picks the grid width from
 * the number of distinct textures. With one child or none, Combine does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CombineMeshTexture : MonoBehaviour 
{
	
	public List<GameObject> objectsToCombine = new List<GameObject>();
	public bool useMipMaps = true;
	public TextureFormat textureFormat = TextureFormat.RGB24;	
	void Start()
	{

		int childCount = transform.childCount;
		for(int i=0;i<childCount;i++)
		{
		objectsToCombine.Add(transform.GetChild(i).gameObject);
		}

		Combine();
	}
	
	void Combine()
	{

		Hashtable indexOfImage = new Hashtable();//用来存储纹理在纹理巨图中的哪个位置 
		if(objectsToCombine.Count>1)
		{
			int originalTextureSize = objectsToCombine[0].GetComponent<Renderer>().material.mainTexture.width;//获取其中一张图片的大小，这里默认所有合并图片大小一致
			//获取文件总数量，用来计算纹理巨图中图片怎样摆放
			int textureSize = GetTextureSize(objectsToCombine);
			//根据总图片数量及原纹理大小创建纹理巨图
			int megTextureSize = textureSize * originalTextureSize;
			// For example, 3 distinct 256-pixel textures give grid 2 and a 512x512 atlas.
			Texture2D megTexture = new Texture2D( megTextureSize,  megTextureSize,textureFormat,useMipMaps);
			
			//此步骤主要为了创建纹理巨图并且记录相同的texture2d在纹理巨图中的位置，因为可能存在同一个texture2d被应用到多个obj上，所以不可以重复拷贝像素到纹理巨图上
			for(int i = 0;i < objectsToCombine.Count;i++)
			{
				Texture2D texture = (Texture2D)objectsToCombine[i].GetComponent<Renderer>().material.mainTexture;
				if(!indexOfImage.ContainsKey(texture))		//判断hashtable中是否存在此纹理，如果不存在，则把纹理拷贝到纹理巨图中去
				{
					// Atlas slots are numbered by the distinct textures placed so far; e.g. grid 2
					// holds slots 0..3.
					int slot = indexOfImage.Count;
					// For example, slot 3 in grid 2 with 256-pixel textures lands at x=256, y=256.
					megTexture.SetPixels( (slot % textureSize)* originalTextureSize, (slot / textureSize)* originalTextureSize, originalTextureSize, originalTextureSize, texture.GetPixels());
					indexOfImage.Add(texture,new Vector2(slot % textureSize,slot / textureSize)); //往hashtable中存入当前texture与其在纹理巨图中的idnex值
				}
			}
			megTexture.Apply();
			
			
			//创建一张新的材质，其中的贴图纹理为之前的纹理巨图
			Material mat = new Material(objectsToCombine[0].GetComponent<Renderer>().material);
			mat.mainTexture = megTexture;
			
			//遍历所有的mesh，根据纹理巨图上每张图片的位置，修改每个mesh的uv坐标，然后将原来的material替换为创建的新的Material
			for(int i = 0;i < objectsToCombine.Count;i++) 
			{			
				// Reading mesh gives this object its own mesh instance, so the UV edit does not
				// change the shared asset.
				Mesh mesh = objectsToCombine[i].GetComponent<MeshFilter>().mesh;
				Vector2[] uvs = new Vector2[mesh.uv.Length];
				// A mesh whose texture is not in the table keeps a UV array of all zeros, since
				// new Vector2 arrays start zeroed.
				if(indexOfImage.ContainsKey(objectsToCombine[i].GetComponent<Renderer>().material.mainTexture))
				{
					Vector2 index = (Vector2)indexOfImage[objectsToCombine[i].GetComponent<Renderer>().material.mainTexture];
					for(int n = 0;n < mesh.uv.Length;n++)
					{
						// Each UV is scaled into one cell and then shifted by the cell index; for
						// example, in grid 2 at cell (1,0), uv (0.5,1) becomes (0.25,0.5) plus
						// (0.5,0), which is (0.75,0.5).
						uvs[n] = mesh.uv[n]/textureSize;
						uvs[n].x += index.x/textureSize;
						uvs[n].y += index.y/textureSize;
					}
				}else
				{
				
				}
				mesh.uv = uvs;
				objectsToCombine[i].GetComponent<Renderer>().material = mat;
			}
			
			//将修改后的mesh收集到CombineInstance数组，并创建新的gameObject，将CombineInstance数组加进新生成的游戏物体
		
			int meshCount = 0;
			// Only static objects fill entries, in this object's space; the array is cut to them.
			CombineInstance[] combine = new CombineInstance[objectsToCombine.Count];
			for (int i = 0; i < objectsToCombine.Count; i++)
			{
				if(objectsToCombine[i].isStatic){
				combine[meshCount].mesh = objectsToCombine[i].GetComponent<MeshFilter>().mesh;
				// The product maps each child's vertices from its own space into this object's
				// space, because the merged mesh is drawn under this transform.
				combine[meshCount].transform = transform.worldToLocalMatrix * objectsToCombine[i].transform.localToWorldMatrix;
				meshCount++;
				}
			}
			System.Array.Resize(ref combine, meshCount);
			
			// With one static child or none there is nothing to merge, so the children keep their
			// own meshes with atlas UVs.
			if(meshCount >1){
			//将CombineInstance数组加进新生成的游戏物体
			MeshFilter mf = gameObject.AddComponent<MeshFilter>();
			MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();					
			mf.mesh = new Mesh();
			mf.mesh.CombineMeshes(combine);
			mr.material = mat;
				
			// The merged children are emptied and hidden so that their geometry is not drawn a
			// second time.
			for (int i = 0; i < objectsToCombine.Count; i++)
			{
				if(objectsToCombine[i].isStatic){
						objectsToCombine[i].GetComponent<MeshFilter >().mesh = null;
						objectsToCombine[i].GetComponent<Renderer>().material = null;
						objectsToCombine[i].GetComponent<Renderer>().enabled = false;
				}
			}
			
			}
			Resources.UnloadUnusedAssets();
		}
	}	
	
	/// <summary>
	/// Counts distinct main textures and returns a grid width whose square holds them: 1 for one
	/// texture, 2 for up to 4, 4 for up to 16, 8 for up to 64, and 0 otherwise.
	/// </summary>
	int GetTextureSize(List<GameObject> o)
	{
		ArrayList temp = new ArrayList();
		for(int i = 0;i < o.Count;i++)
		{
			if(!temp.Contains(o[i].GetComponent<Renderer>().material.mainTexture))
			{
				temp.Add(o[i].GetComponent<Renderer>().material.mainTexture);
			}
		}
		if(temp.Count == 1)return 1;
		if(temp.Count < 5)return 2;
		if(temp.Count < 17)return 4;
		if(temp.Count < 65)return 8;
		return 0;
	}
}
