using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合并相同材料球的多物体合并
/// 请根据项目进行修改，当前代码只是将一个物体下的所有mesh合并到一个skinnedmeshrenderer里面
/// 可以直接进行使用；
/// </summary>
public class CombineOpMesh : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CombineToMesh(this.gameObject);
    }

    /// <summary>
    /// 合并Mesh
    /// 将各个component下的Mesh合并为数组集合
    /// </summary>
    public void CombineToMesh(GameObject go)
    {
        SkinnedMeshRenderer[] smrArr = go.GetComponentsInChildren<SkinnedMeshRenderer>();
        List<CombineInstance> combineInstances = new List<CombineInstance>();//储存Mesh    
        List<Material> materials = new List<Material>();  //储存材料球
        List<Transform> boneList = new List<Transform>();  //储存cmoponets内的骨骼

        for (int i = 0; i < smrArr.Length; i++)
        {
            materials.AddRange(smrArr[i].materials);
            boneList.AddRange(smrArr[i].bones);

            // Each submesh becomes its own CombineInstance, so meshes with several materials
            // contribute every submesh.
            for (int j = 0; j < smrArr[i].sharedMesh.subMeshCount; j++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = smrArr[i].sharedMesh;
                ci.subMeshIndex = j;
                combineInstances.Add(ci);
            }

            // Destroy is deferred to the end of the frame, so the destroyed renderers' meshes can
            // still be read while combining below.
            // The root keeps its object: it carries the combined renderer.
            if (smrArr[i].gameObject != go) { Destroy(smrArr[i].gameObject); }//合并完成销毁原组着装
        }

        //生成combine组合的SkinnedMeshRenderer
        SkinnedMeshRenderer skinnedMeshRenderer = go.GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer == null)
        {
            skinnedMeshRenderer = go.AddComponent<SkinnedMeshRenderer>();
        }

        // CombineMeshes below merges all submeshes into one (true) and ignores transforms (false),
        // so vertices stay in each mesh's local space.
        skinnedMeshRenderer.sharedMesh = new Mesh();
        skinnedMeshRenderer.bones = boneList.ToArray();
        // Only the first collected material is used, matching the single merged submesh. At least
        // one SkinnedMeshRenderer must exist, or materials[0] throws.
        skinnedMeshRenderer.materials = new Material[] { materials[0] };
        skinnedMeshRenderer.rootBone = go.transform;

        //将集合中所有的Mesh生成一个新的Mesh
        skinnedMeshRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, false);
    }
}
