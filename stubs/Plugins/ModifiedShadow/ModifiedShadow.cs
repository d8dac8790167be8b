// Working replacement of the ModifiedShadow UI effect base, written for this project from its callers:
// hands the mesh's vertex list to the ModifyVertices hook that subclasses (Outline8) override.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifiedShadow : Shadow
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive()) return;
        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        ModifyVertices(verts);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }

    public virtual void ModifyVertices(List<UIVertex> verts) { }
}
