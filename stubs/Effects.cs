// Plain stand-ins for two visual-effect assets: the blade trail (MeleeWeaponTrail) and the mesh
// effect updater (PSMeshRendererUpdater). They keep the state the game sets.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit;
}

public class PSMeshRendererUpdater : MonoBehaviour
{
    public GameObject MeshObject;
    public void UpdateMeshEffect(GameObject go) => MeshObject = go;
}
