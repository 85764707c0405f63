// Stand-in for the decal system in namespace Dalbedor.DecalSystem (DS_Decals, DS_DecalProjector, DecalsMesh,
// DecalsMeshCutter, WrappedDecalProjector, ProjectorRotationUtility): it keeps the projectors and the mesh
// updates asked for and builds or draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Dalbedor.DecalSystem
{
    public class DS_Decals : MonoBehaviour
    {
        public Material CurrentMaterial = new Material(Shader.Find("Decal"));
        /// <summary>The mesh last passed to UpdateDecalsMeshes, and how many updates were asked.</summary>
        public DecalsMesh ShownMesh;
        public int MeshUpdates;

        public void UpdateDecalsMeshes(DecalsMesh decalsMesh)
        {
            ShownMesh = decalsMesh;
            MeshUpdates++;
        }
    }

    public class DS_DecalProjector : MonoBehaviour
    {
        public int uv1RectangleIndex;
        public Color vertexColor = Color.white;
    }

    public class WrappedDecalProjector
    {
        public DS_DecalProjector projector;
        public WrappedDecalProjector(DS_DecalProjector projector) { this.projector = projector; }
    }

    public class DecalsMesh
    {
        /// <summary>The projectors added and not yet removed.</summary>
        public List<WrappedDecalProjector> Projectors = new List<WrappedDecalProjector>();
        public DecalsMesh(DS_Decals decals) { }
        public void AddProjector(WrappedDecalProjector projector) => Projectors.Add(projector);
        public void RemoveProjector(WrappedDecalProjector projector) => Projectors.Remove(projector);
        public void Add(Mesh mesh, Matrix4x4 worldToMeshMatrix, Matrix4x4 meshToWorldMatrix) { }
        public void OffsetActiveProjectorVertices() { }
    }

    public class DecalsMeshCutter
    {
        public void CutDecalsPlanes(DecalsMesh decalsMesh) { }
    }

    public static class ProjectorRotationUtility
    {
        /// <summary>A rotation that makes the projector look along forward.</summary>
        public static Quaternion ProjectorRotation(Vector3 forward, Vector3 upwards) => Quaternion.LookRotation(forward, upwards);
    }
}
