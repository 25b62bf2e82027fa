/*
 * Gates an ambient-occlusion path on the global shader LOD. Awake sets the LOD, Start adds a
 * DynamicAO to each Platform-tagged object when enabled, and OnPreRender has each one upload its
 * shader info before rendering.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceFieldAO : MonoBehaviour 
{
    DynamicAO[] dynamicAOs = new DynamicAO[0];

    public bool Enabled
    {
        get
        {
            return Shader.globalMaximumLOD >= 1000;
        }
    }

    void Awake() 
    {
        // With fewer than four pixel lights the cap is 999, so Enabled stays false.
        Shader.globalMaximumLOD = QualitySettings.pixelLightCount < 4 ? 999 : 1000;
    }

    void Start () 
    {
        if (Enabled)
        {
            List<GameObject> platforms = new List<GameObject>(GameObject.FindGameObjectsWithTag("Platform"));
            dynamicAOs = new DynamicAO[platforms.Count];
            for (int i = 0; i < dynamicAOs.Length; i++)
            {
                dynamicAOs[i] = platforms[i].AddComponent<DynamicAO>();
            }
        }
	}

    void OnPreRender()
    {
        if (Enabled)
        {
            foreach (var ao in dynamicAOs)
            {
                ao.UploadShaderInfo();
            }
        }
    }
}
