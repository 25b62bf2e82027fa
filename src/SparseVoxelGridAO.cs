/*
 * Image effect that, on the first pre-render, bakes a distance field of nearby colliders into a
 * float render texture. It draws one short GL line per texel, with the distance to the nearest
 * collider box stored as the line's depth. On every pre-render it binds that texture and the
 * ambient color to each platform material and to the camera's "GunAvatar" child. A temporary
 * screen-sized texture is taken in OnPreRender and released in OnPostRender.
 */
using UnityEngine;

public class SparseVoxelGridAO: ImageEffectBase
{
	const int voxelDim = 2;
    public Shader dataShader;
    public RenderTexture voxelTex;
    RenderTexture aoTex;

    bool loaded = false;

    Material dataMat;

    void Awake() {
        // 64 wide and 64×64 tall: 64 slices of 64×64 stacked vertically.
        voxelTex = new RenderTexture(64, 64 * 64, 0, RenderTextureFormat.ARGBFloat);

        dataMat = new Material(dataShader);
        // _Dim receives (64, 4096, 1, 1).
        dataMat.SetVector("_Dim", new Vector4(voxelTex.width, voxelTex.height, 1, 1));
    }

    void OnPreRender() {
        aoTex = RenderTexture.GetTemporary(Screen.width, Screen.height);
        RenderTexture oldRT = RenderTexture.active;

        if (!loaded)
        {
			float sizePerVoxel = Mathf.Sqrt(2);
			// The radius of √2 × 128 ≈ 181 reaches past the grid corners, since cell positions
			// span −64..62 on each axis.
			Collider[] colls = Physics.OverlapSphere (Vector3.zero, sizePerVoxel * 128f);
            RenderTexture.active = voxelTex;
            dataMat.SetPass(0);
            GL.Clear(false, true, Color.black);
            GL.PushMatrix();
			GL.LoadPixelMatrix (0, voxelTex.width, 0,  voxelTex.height);
            GL.Begin(GL.LINES);
            for (int i = 0; i < voxelTex.width * voxelTex.height; i++)
            {
				// Splits the texel index; for example, i = 4161 gives x = 1, y = 1, z = 1. Across
				// 262144 texels, z runs from 0 to 63.
				int x = (i % (voxelTex.width) ) ;
				int y = ((i / voxelTex.width) % voxelTex.width ) ;
				int z = ((i / voxelTex.width) / voxelTex.width) ;

				var x1 = (float)x / voxelTex.width;
				var x2 = (x + 1f) / voxelTex.width;
				// Equals (y + 64·z) / 4096, the row of the texel inside its stacked slice.
				var y1 = ((float)y / voxelTex.height) + z * ((float)voxelTex.width/voxelTex.height);
				var y2 = ((y+1f) / voxelTex.height) + z * ((float)voxelTex.width/voxelTex.height);

				// Maps a cell to world space as (x, y, z)·2 − 64, so x = 0 gives −64 and x = 63
				// gives 62.
				Vector3 pos = new Vector3(x,y,z)*voxelDim-new Vector3(1,1,1)*voxelTex.width;

                // This large initial value remains when no collider was found.
                var distance = 100000f;
				foreach(var col in colls)
				{
					var p = col.transform.position-pos;
					var size = col.transform.localScale*0.5f;
					// Box signed distance using half of localScale as extents: positive Euclidean
					// distance outside the box, negative distance to the nearest face inside;
					// rotation is ignored.
					Vector3 d = p.Abs () - size;

					var cubeDist = Mathf.Min(Mathf.Max(d.x, Mathf.Max(d.y, d.z)),0.0f) + Vector3.Max(d, Vector3.zero).magnitude;

					distance = Mathf.Min(distance, cubeDist );
				}

                // The distance travels in the vertex z coordinate, while the color carries the
                // texel coordinates.
                var p1 = new Vector3(x1, y1, distance);

                GL.Color(new Vector4(x1, y1, 0, 1));
                GL.Vertex3(p1.x, p1.y, p1.z);

                GL.Color(new Vector4(x2, y2, 0, 1));
                GL.Vertex3(x2, y2, p1.z);
            }

            GL.End();
            GL.PopMatrix();

            // Set so the bake runs only once; later collider changes do not update the texture.
            loaded = true;

            RenderTexture.active = oldRT;
        }

        // Re-bound on every pre-render, so changes to the ambient light reach the platforms each
        // frame.
        for (int i = 0; i < GameColors.Platforms.Length; i++)
        {
            GameColors.Platforms[i].renderer.material.SetTexture("_SparseVoxelGrid", voxelTex);
            GameColors.Platforms[i].renderer.material.SetColor("_Ambient", RenderSettings.ambientLight);
        }

        var avatarTransform = MainCamera.Instance.transform.FindChild("GunAvatar");
        avatarTransform.renderer.material.SetTexture("_SparseVoxelGrid", voxelTex);
        avatarTransform.renderer.material.SetColor("_Ambient", RenderSettings.ambientLight);

        RenderTexture.active = oldRT;
    }

    void OnPostRender() {
        RenderTexture.ReleaseTemporary(aoTex);
    }
}
